/*
 * Runs the home menu. On start it reads the music setting, plays music, and shows a lock icon for
 * each locked level, finding the icon by a child object named after the level. It hides the debug
 * buttons unless debugging is on. Choosing a level toggle stores the toggle's lowercased name and
 * shows the matching background. The play button turns that name back into a level number. It then
 * either asks the director to load the level or shows a locked message for 3 seconds, with _isBusy
 * blocking repeat clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Linq;

public class Home : MonoBehaviour {
    public GameObject _carousel;
    public ToggleGroup _levelToggleGroup;
    public Toggle _musicButton;
    public Button _resetButton;
    public Button _unlockButton;
    public List<GameObject> _backgrounds;
    private GameDirector _director;
    private bool _isBusy = false;
    private bool _entranceAnimated = false;
    private Toggle _selectedToggle;
    /// <summary>
    /// Uses the same naming scheme as toggles and backgrounds: the definition name lowercased with
    /// spaces removed, for example "LAS CUEVAS" becomes "lascuevas".
    /// </summary>
    private string _selectedLevel = "elmorro";

	// Use this for initialization
	void Start () 
    {
        _director = GameDirector.director;
        _musicButton.isOn = _director.globalSettings.music;
        _director.playBackgroundMusic(false);
        //mark the levels to show lock
        string levelName = string.Empty;
        for (int i = 0; i < _director._levelDefinitions.Count; i++)
        {
            // isLevelUnlocked takes a 1-based level number, hence i + 1.
            if (_director.gameData.isLevelUnlocked(i+1)) { continue; } 
            levelName = _director._levelDefinitions[i].name.ToLower().Replace(" ", string.Empty);
            _levelToggleGroup.transform.FindChild("content").FindChild(levelName).FindChild("lock").gameObject.SetActive(true);
        }
        if(!_director._isDebugging)
        {
            _resetButton.gameObject.SetActive(false);
            _unlockButton.gameObject.SetActive(false);
        }
        // Setting the flag to true keeps fadeOutComplete from reporting an unlock on transitions
        // from the menu.
        _director._levelWasAlreadyCleared = true;

    }

    void Update() 
    {

    }

    void LateUpdate()
    {
        if (!_entranceAnimated)
        {
            // The flag makes the carousel slide in from x -3.5 over one second only on the first
            // LateUpdate.
            _entranceAnimated = true;
            iTween.MoveFrom(_carousel, iTween.Hash("x", -3.5f, "time", 1.0f));
        }
    }

    public void resetGame()
    {
        _director.resetGame();
        // Reloading Home directly, without a fade, redraws the lock icons from the fresh data.
        SceneManager.LoadScene("Home");

    }

    public void unlockGame()
    {
        _director.unlockAll();
        SceneManager.LoadScene("Home");
    }

    public void playButtonClick()
    {
        // _isBusy is cleared only by dismissLockedMessage. After loadLevel starts, it stays true
        // until the scene changes.
        if (_isBusy) { return; }//until message is time'd out or dismised ignore button click

        _isBusy = true;
        _director.soundFX.playOnce(SoundFX.Sounds.MenuButton1);
        //load scene level
        _selectedToggle = _levelToggleGroup.ActiveToggles().FirstOrDefault();
        int levelIndex = 0;
        string lName = string.Empty;
        // The search matches _selectedLevel against each definition's lowercased, space-stripped
        // name. The index found is 0-based, so the level number is levelIndex + 1.
        for (; levelIndex < _director._levelDefinitions.Count; levelIndex++ )
        {
            lName = _director._levelDefinitions[levelIndex].name.ToLower().Replace(" ", string.Empty);
            if (lName == _selectedLevel) { break; }
        }
        //validate unlocked
        
        if (!_director.gameData.isLevelUnlocked(levelIndex + 1))
        {
            //show message, level is locked!
            GameObject message = _selectedToggle.transform.FindChild("message").gameObject;
            message.SetActive(true);
            StartCoroutine(_director.wait(3.0f,()=>
            {
                // After 3 seconds, the message is hidden only if it is still pending. A toggle
                // change may already have dismissed it.
                if (_isBusy) { dismissLockedMessage(); }
            }));
            
        }else
        {
            _director.loadLevel(levelIndex + 1);
        }
    }

    public void musicButtonClick()
    {
        // One toggle controls both music and sound effects, and the change is saved immediately.
        _director.globalSettings.music = _musicButton.isOn;
        _director.globalSettings.sound = _musicButton.isOn;
        _director.globalSettings.save();
        if (_director.globalSettings.music)
        {
            _director.playBackgroundMusic(false);
        }else
        {
            _director.stopBackgroundMusic();
        }
    }

    public void facebookButtonClick()
    {
        Application.OpenURL("http://facebook.com/dalecoqui");
    }

    public void twitterButtonClick()
    {
        Application.OpenURL("http://twitter.com/dalecoqui");
    }

    public void ratingButtonClick()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL("http://itunes.apple.com/app/idYOUR_APP_ID");
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME");
        }
    }

    public void toggleButtonSelected()
    {
        _director.soundFX.playOnce(SoundFX.Sounds.MenuButton1);
    }

    public void adsButtonClick()
    {
        // -1 tells loadLevel to open the "RemoveAds" scene.
        _director.loadLevel(-1);
    }

    public void showLeaderboard()
    {
        if (_director._gameServicesHelper != null)
        {
            _director._gameServicesHelper.showLeaderboard();
        }
    }

    private void dismissLockedMessage()
    {
        if (_selectedToggle == null) { return; }
        Transform tobj = _selectedToggle.transform.FindChild("message");
        if (tobj != null)
        {
            GameObject message = tobj.gameObject;
            // _isBusy is cleared only when a visible message was actually hidden.
            if (message.activeSelf)
            {
                message.SetActive(false);
                _isBusy = false;
            }
        }
    }

    public void levelToggleChanged(bool selected)
    {
        dismissLockedMessage();
        _selectedToggle = _levelToggleGroup.ActiveToggles().FirstOrDefault();
        // The toggle's object name, lowercased, becomes the selected level. Choosing the same
        // level again skips the background change.
        string toggleName = _selectedToggle.gameObject.name.ToLower();
        if (_selectedLevel == toggleName) { return; }
        _selectedLevel = toggleName;
        changeBackground();
    }

    private void changeBackground()
    {
        foreach (GameObject gobj in _backgrounds)
        {
            // Only the background whose name equals _selectedLevel stays active, and it fades in
            // from alpha 0 over 0.1 seconds.
            gobj.SetActive(gobj.name == _selectedLevel);
            if (gobj.activeSelf)
            {
                iTween.FadeFrom(gobj, 0, 0.1f);
            }
        }
    }
}
