/*
 * A single GameDirector object persists across scenes and holds saved progress, the level table,
 * music, ad timing and scene changes. The director getter creates it on demand with a
 * UnityAdsHelper and a SoundFX instance. A level scene calls initializeLevel with its player, and
 * levelFailed later writes score, coins and cleared state back to the save. Every scene change
 * sets _currentScene and then calls fadeSceneOut. When the camera fade ends, iTween calls
 * fadeOutComplete, which may redirect to "LevelUnlocked" before loading. _currentLevelIndex is
 * 1-based, while saved level data and _levelDefinitions are indexed from 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Assets.SimpleAndroidNotifications;

/// <summary>
/// Game director. 
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GameDirector : MonoBehaviour {

    /// <summary>
    /// 1-based number of the current level. Lookups subtract one, so level 3 reads definition 2 and
    /// saved level 2.
    /// </summary>
    public int _currentLevelIndex { get; set; }
    private string _currentScene = string.Empty;
    public bool _isDebugging = false;
    private bool _isTouchEnabled = true;
    public bool _allowUnlock = false;
    public SoundFX soundFX { get; set; }
    /// <summary>
    /// Shared instance, created lazily by the director getter.
    /// </summary>
    private static GameDirector _instance;
    public CoinCount _coinCount;
    /// <summary>
    /// Seconds for the music fade in fadeAudio. The camera fade in fadeSceneOut uses its own
    /// 1-second time.
    /// </summary>
    private float fadeTime = 0.5f;
    public List<LevelDefinition> _levelDefinitions;
    public PlayerController _player;
    public GameServicesHelperInterface _gameServicesHelper;
    private GameObject _pauseMenu;
    private PlayerTouchControlManager _playerTouchControls;
    private bool _isGamePaused = false;
    /// <summary>
    /// Set to true by the CoinCount CoinsCollected handler. levelFailed marks a level cleared only
    /// when this is true.
    /// </summary>
    private bool _levelCoinsCleared = false;
    /// <summary>
    /// Holds the level's cleared state as captured in initializeLevel. wasNewLevelUnlocked compares
    /// the saved state against it, so an unlock is reported only once.
    /// </summary>
    public bool _levelWasAlreadyCleared = true;
    private GameData _gameData;
    private GlobalSettings _globalSettings;
    private AudioSource _backgroundMusic;
    private DateTime _adLastShownTime;
    public delegate void genericCallback();
    /// <summary>
    /// Minimum gap between unforced ads. _adLastShownTime starts at construction, so the first
    /// unforced ad can appear only after 3 minutes of play.
    /// </summary>
    private int _adWaitSpan = 3; //minutes

    public bool isGamePaused
    {
        get { return _isGamePaused; }
    }
    public bool levelCoinsCleared
    {
        get { return _levelCoinsCleared; }
        set { _levelCoinsCleared = value;}
    }

    public PlayerController player
    {
        get { return _player; }
    }

    public bool isTouchEnabled
    {
        get { return _isTouchEnabled;  }
    }

    public GameData gameData
    {
        get { return _gameData; }
    }

    public GlobalSettings globalSettings
    {
        get
        {
            // Created lazily on first access, so callers never get null.
            if (_globalSettings == null)
            {
                _globalSettings = new GlobalSettings();
            }
            return _globalSettings;
        }
    }
    private static object _lock = new object();
    /// <summary>
    /// Gets the director, create new instance if empty/null.
    /// </summary>
	/// <value>The director.</value>
	public static GameDirector director
	{
        get
        {
            // The lock makes creation and the SoundFX check happen once per caller at a time.
            lock (_lock)
            {
                if (_instance == null)
                {//create new instance

                    // showAd looks up UnityAdsHelper on this same object, so both components must
                    // live together.
                    var go = new GameObject("GameDirector");
                    _instance = go.AddComponent<GameDirector>();
                    _instance.gameObject.AddComponent<UnityAdsHelper>();

                }
                //load sounds if null
                if (_instance.soundFX == null)
                {
                    // Checked on every access, so an instance created any other way still gets the
                    // sound prefab from Resources.
                    _instance.soundFX = (Instantiate(Resources.Load("SoundFX")) as GameObject).GetComponent<SoundFX>();
                }
                return _instance;
            }
         }
	}

    /// <summary>
    /// Replaces all progress with a fresh GameData and writes it immediately.
    /// </summary>
    public void resetGame()
    {
        _gameData = new GameData();
        _gameData.save();
    }

    /// <summary>
    /// Runs when AddComponent creates the component, before Awake, which later sets _isTouchEnabled
    /// from the device type.
    /// </summary>
    public GameDirector()
    {
        if (!_isTouchEnabled)
        {
            _isTouchEnabled = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WSAPlayerARM);
        }
        _currentLevelIndex = 1;
        _adLastShownTime = DateTime.Now;

        //level definitions
        _levelDefinitions = new List<LevelDefinition>();
        // Definitions are read by list position, and each id equals its position. A coinsTotal of
        // 0 hides the coin counter in initializeLevel.
        _levelDefinitions.Add(new LevelDefinition { id = 0, name = "EL MORRO", coinsTotal = 0, coinsName = string.Empty });
        _levelDefinitions.Add(new LevelDefinition { id = 1, name = "GUAVATE", coinsTotal = 250, coinsName = "PASTELES" });
        _levelDefinitions.Add(new LevelDefinition { id = 2, name = "LAS CUEVAS", coinsTotal = 250, coinsName = "SORULLITOS" });
        _levelDefinitions.Add(new LevelDefinition { id = 3, name = "LA GUANCHA", coinsTotal = 250, coinsName = "EMPANADILLAS" });
        _levelDefinitions.Add(new LevelDefinition { id = 4, name = "EL YUNQUE", coinsTotal = 0, coinsName = string.Empty });
    }

    void Awake()
    {
        // Keeps the director, and the state it holds, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
        //check device type to enable touch see http://docs.unity3d.com/ScriptReference/SystemInfo-deviceType.html
        _isTouchEnabled = SystemInfo.deviceType == DeviceType.Handheld;
        // initializeLevel, levelFailed and wasNewLevelUnlocked all read _gameData, so it must be
        // loaded here first.
        _gameData = GameData.loadGameData();
    }

    // Use this for initialization
    void Start () {
        //create local notifications
        scheduleLocalNotifications();
        //initiate the game services objects
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //iOS
            _gameServicesHelper = new GameCenterHelper();
        }else if(Application.platform == RuntimePlatform.Android)
        {
            //Android
            _gameServicesHelper = new GooglePlayGameServicesHelper();
        }

        // Only iOS and Android get a helper. On other platforms it stays null, and each use checks
        // for null.
        if (_gameServicesHelper != null)
        {
            _gameServicesHelper.authenticateUser();
        }

    }

    void Update()
    {


    }

    private void scheduleLocalNotifications()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {//iOS
        }else if (Application.platform == RuntimePlatform.Android)
        {//android
            // Clearing first keeps relaunches from stacking reminders. Five reminders are then
            // scheduled at 1, 3, 7, 14 and 30 days, each with a text from Refranes.getRefran().
            NotificationManager.CancelAll();
            NotificationManager.SendWithAppIcon(TimeSpan.FromHours(24.0), "Dale Coquí", Refranes.getRefran(), new Color(0f, 0.6f, 1f), NotificationIcon.Message, false);
            NotificationManager.SendWithAppIcon(TimeSpan.FromDays(3.0), "Dale Coquí", Refranes.getRefran(), new Color(0f, 0.6f, 1f), NotificationIcon.Message, false);
            NotificationManager.SendWithAppIcon(TimeSpan.FromDays(7.0), "Dale Coquí", Refranes.getRefran(), new Color(0f, 0.6f, 1f), NotificationIcon.Message, false);
            NotificationManager.SendWithAppIcon(TimeSpan.FromDays(14.0), "Dale Coquí", Refranes.getRefran(), new Color(0f, 0.6f, 1f), NotificationIcon.Message, false);
            NotificationManager.SendWithAppIcon(TimeSpan.FromDays(30.0), "Dale Coquí", Refranes.getRefran(), new Color(0f, 0.6f, 1f), NotificationIcon.Message, false);
        }
    }

    /// <summary>
    /// Sets the name of the level scene.
    /// </summary>
    /// <returns>The level scene name.</returns>
    /// <param name="level">Level.</param>
    private string setLevelSceneName(int level)
    {
        _currentLevelIndex = level;
        // For example, level 2 gives the scene name "Level2".
        _currentScene = string.Format("Level{0}", level);
        return _currentScene;
    }

    private enum Fade
    {
        In, Out
    }

    public void loadSplash()
    {
        _currentScene = "Splash";
        fadeSceneOut();
    }
    
    public void initializeLevel(PlayerController player)
    {
        _player = player;
        // When the save has no entry for this level, a blank one is created and saved, so later
        // reads in levelFailed and wasNewLevelUnlocked find it.
        LevelDefinition ld = director._levelDefinitions[_currentLevelIndex - 1];
        LevelData level = _gameData.getLevel(_currentLevelIndex - 1);
        if (level == null)
        {
            level = new LevelData { level = _currentLevelIndex - 1, cleared = false, coins = 0, score = 0 };
            _gameData.addLevel(level);
            _gameData.save();
        }
        // Snapshot of the cleared state on entry, used later to detect a first-time clear.
        _levelWasAlreadyCleared = level.cleared;
        _levelCoinsCleared = false;
        
        //set coin count
        GameObject gobj = GameObject.Find("CoinCount");
        if (gobj != null)
        {
            _coinCount = gobj.GetComponent<CoinCount>();
            _coinCount._coins = level.coins;
            _coinCount._totalCoins = ld.coinsTotal;
            // Adds a handler to the CoinCount object found in this scene. Each initializeLevel
            // call subscribes on that scene's object.
            _coinCount.CoinsCollected += () => _levelCoinsCleared = true;
        }
        else
        {
            // Fallback so _coinCount is never null when levelFailed reads its coins.
            _coinCount = new CoinCount();
        }
        // Levels with no coin target hide the whole counter. Other levels enable the child object
        // named by coinsName.
        if (ld.coinsTotal == 0)
        {//hide tree
            if (gobj != null) gobj.SetActive(false);
        }
        else
        {
            if (gobj != null) gobj.transform.FindChild(ld.coinsName).gameObject.SetActive(true);
        }

        _playerTouchControls = FindObjectOfType<PlayerTouchControlManager>();
        //initialize SoundFX, unless the director's getter already has
        if (soundFX == null) soundFX = (Instantiate(Resources.Load("SoundFX")) as GameObject).GetComponent<SoundFX>();
        playBackgroundMusic(false);
    }

    public void pauseGame(bool pause = true)
    {
        // A second pause request is ignored. An unpause always restores time and restarts the
        // music.
        if (_isGamePaused && pause) { return; }//nothing..........
        _isGamePaused = pause;
        // A timeScale of 0 freezes time-scaled updates and Time.deltaTime, so fadeAudio makes no
        // progress while the game is paused.
        Time.timeScale = _isGamePaused ? 0 : 1;
        if (pause)
        {
            stopBackgroundMusic();
        }
        else
        {
            _isGamePaused = pause;
            Time.timeScale = _isGamePaused ? 0 : 1;
            playBackgroundMusic(false);
        }
    }
    
    /// <summary>
    /// Returns true only when the saved level is cleared but was not cleared on entry. It then sets
    /// the flag, so later calls return false. For example, a first clear of level 2 reports level
    /// 3.
    /// </summary>
    public bool wasNewLevelUnlocked(out int level)
    {
        LevelData ld = _gameData.getLevel(_currentLevelIndex - 1);
        if (ld != null)
        {
            if (ld.cleared && !_levelWasAlreadyCleared)
            {
                level = _currentLevelIndex + 1;
                _levelWasAlreadyCleared = true;
                return true;
            }
        }

        level = -1;
        return false;
    }

    /// <summary>
    /// Ends a run. If Level's score beats the saved one (for example 120 over 90), the new score is
    /// saved and posted to leaderboard _currentLevelIndex - 1. The level becomes cleared only if
    /// all coins were collected, and the coin count is saved either way.
    /// </summary>
    public void levelFailed()
    {
        _player.disable();
        stopBackgroundMusic();
        int score = Level._instance._score;
        LevelData ld = _gameData.getLevel(_currentLevelIndex - 1);
        int highscore = ld.score;
        if (score > highscore)
        {
            highscore = score;
            ld.score = highscore;
            if (_gameServicesHelper != null)
            {
                _gameServicesHelper.postScoreOnLeaderBoard(highscore, _currentLevelIndex - 1);
            }
        }
        if (!ld.cleared && _levelCoinsCleared)
        {
            ld.cleared = true;
        }
        ld.coins = _coinCount._coins;
        
        _gameData.save();
        Level._instance.showLevelEnd(highscore.ToString());
    }

    public void replayLevel()
    {
        if (_player != null)
        {
            _player.disable();
        }
        // Unpausing first puts timeScale back to 1 before the transition starts.
        if (_isGamePaused)
        {
            pauseGame(false);
        }
		// _currentScene is left unchanged, so the fade reloads the same level. This happens after
		// the ad, or right away when the ad is skipped.
		showAd((result) => {
            fadeSceneOut();
        });
    }

    public void showAd(UnityAdsHelper.adResultCallback callback, bool force=false)
    {
        // force bypasses both the _showAds setting and the wait window. For example, after an ad
        // at 10:00, the next unforced ad may show from 10:03. In every other case the callback
        // receives Skipped at once, so the caller's continuation still runs.
        if (force || (_gameData._showAds && DateTime.Now.Subtract(_adLastShownTime).TotalMinutes >= _adWaitSpan))
        {
            // The timestamp is updated before showing, so the 3-minute window starts when the ad
            // starts.
            _adLastShownTime = DateTime.Now;
            GetComponent<UnityAdsHelper>().ShowAd(callback);
        }else
        {
            callback(ShowResult.Skipped);
        }
    }

    public void exitLevel(bool validateAds=true)
    {
        if (_player != null)
        {
            _player.disable();
        }
        if (_isGamePaused)
        {
            pauseGame(false);
        }

		// The destination is set inside the callback, so it is assigned only after the ad finishes
		// or is skipped.
		showAd((result) => {
            _currentScene = "Home";
            fadeSceneOut();
        });
        
    }

    /// <summary>
    /// The destination is whatever _currentScene holds when the fade finishes, not when it starts.
    /// Touch controls are hidden during the fade.
    /// </summary>
    public void fadeSceneOut()
    {
        StartCoroutine(fadeAudio(fadeTime, Fade.Out, _backgroundMusic));
        iTween.CameraFadeAdd();
        Hashtable ht = new Hashtable();
        ht.Add("amount", 1);
        ht.Add("time", 1);
        // iTween calls this method by its name on onCompleteTarget, so renaming fadeOutComplete
        // breaks scene loading.
        ht.Add("onComplete", "fadeOutComplete");
        ht.Add("onCompleteTarget", gameObject);
        iTween.CameraFadeTo(ht);
        showPlayerTouchControls(false);
    }

    private void fadeOutComplete()
    {
        int level = -1;
        // A pending unlock sends the player to "LevelUnlocked" instead of the requested scene. The
        // unlocked level number is not used here.
        bool hasNewLevel = wasNewLevelUnlocked(out level);
        if (hasNewLevel && _currentScene != "LevelUnlocked")
        {
            _currentScene = "LevelUnlocked";
        }
        LevelManager.Load(_currentScene);
    }
    public void showPlayerTouchControls(bool show=true)
    {
        if (_playerTouchControls == null) { return; }
        if (show)
        {
            _playerTouchControls.showTouchButtons();
        }else
        {
            _playerTouchControls.hideTouchButtons();
        }
    }

    public void loadLevel(int level)
    {
        if (_isGamePaused)
        {
            pauseGame(false);
        }

        // -1 selects the "RemoveAds" scene. Any other value is a 1-based level number, which
        // setLevelSceneName stores again.
        if (level == -1)
        {
            _currentScene = "RemoveAds";
        }
        else
        {
            _currentLevelIndex = level;
            setLevelSceneName(_currentLevelIndex);
        }

		fadeSceneOut ();
    }

    /// <summary>
    /// Wait specified time and execute the call callback.
    /// </summary>
    /// <param name="seconds">Seconds.</param>
    /// <param name="callback">Callback.</param>
    public IEnumerator wait(float seconds, genericCallback callback)
    {
        yield return new WaitForSeconds(seconds);
        callback();
    }

    internal void gotoLevelMenu()
    {
        _currentScene = "LevelMenu";
        fadeSceneOut();
    }

    internal void gotoSplash()
    {
        loadSplash();
    }

    public void unlockAll()
    {
        _gameData.unlockAll();
    }

    /// <summary>
    /// Plays the background music.
    /// </summary>
    public void playBackgroundMusic(bool fadeIn)
    {
        // Returns without change when music is off or the scene has no "BackgroundMusic" object.
        // In that case _backgroundMusic keeps any earlier source.
        if (!globalSettings.music)
        {
            return;
        }
        GameObject go = GameObject.Find("BackgroundMusic");
        if (!go)
        {
            return;
        }
        _backgroundMusic = go.GetComponent<AudioSource>();
        // The volume is zeroed before Play, so a fade-in starts silent. Without a fade, the volume
        // jumps straight to 1.
        _backgroundMusic.volume = 0;
        _backgroundMusic.Play();
        if (fadeIn)
        {
            StartCoroutine(fadeAudio(fadeTime, Fade.In, _backgroundMusic));
        }else
        {
            _backgroundMusic.volume = 1;
        }
    }

    /// <summary>
    /// Gets the name of the level.
    /// </summary>
    /// <returns>The level name.</returns>
    /// <param name="levelIndex">Level index.</param>
    public string getLevelName(int levelIndex=-1)
    {
        // A negative argument means the current level. For example, with _currentLevelIndex 2 the
        // default call returns definition 1.
        int li = levelIndex < 0 ? _currentLevelIndex - 1 : levelIndex;
        return _levelDefinitions[li].name;
    }

    /// <summary>
    /// Stops the background music.
    /// </summary>
    public void stopBackgroundMusic()
    {
        // Does nothing until playBackgroundMusic has found a source.
        if (_backgroundMusic == null) { return; }
        _backgroundMusic.Pause();
    }

    /// <summary>
    /// Fades the audio.
    /// </summary>
    /// <returns>The audio.</returns>
    /// <param name="timer">Timer.</param>
    /// <param name="fadeType">Fade type.</param>
    /// <param name="audioSource">Audio source.</param>
    IEnumerator fadeAudio(float timer, Fade fadeType, AudioSource audioSource)
    {
        float maxVol = 0.8f;
        float start = fadeType == Fade.In ? 0.0f : maxVol;
        float end = fadeType == Fade.In ? maxVol : 0.0f;
        float i = 0.0f;
        // i goes from 0 to 1 at 1/timer per second. With timer 0.5, step is 2, so the fade takes
        // about 0.5 seconds between 0 and 0.8. With a null source the loop still runs to the end
        // without setting any volume.
        float step = 1.0f / timer;

        while (i <= 1.0f)
        {
            i += step * Time.deltaTime;
            if (audioSource != null)
            {
                audioSource.volume = Mathf.Lerp(start, end, i);
                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(0.0f);
            }
            
        }
    }
}
