/*
 * Runs one level's scrolling scenery, score and end-of-level screens. Start hides gap blocks and
 * UI and shows instructions after one second. FixedUpdate moves the start and loop sections ahead
 * whenever the camera drifts far enough from them. PlayerController calls back into
 * Level._instance to score, toggle instructions and ask for a continue. The continue flow is a
 * race between a 3-second timeout and a button click. Both sides check and clear
 * _waitingForContinue, so only the first one to run acts.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityEngine.UI;
using ZendaTra;

public class Level : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it holds whichever Level ran Awake last; PlayerController reaches the level
	/// only through this field.
	/// </summary>
	public static Level _instance;

	public string _levelName;
	public Toggle _pauseToggle;

	public GameObject _startSection;
	public GameObject _loopSection;

	public tk2dCamera _camera;

	public GameObject _instructions;
	public GameObject _continue;
	public Button _continueButton;
	public GameObject _levelEnd;
	public List<GameObject> _medals;
	public Text _scoreText;

	public int _score;

	public bool _allowContinue = true;

	/// <summary>
	/// How far behind the camera's x the loop section is placed when FixedUpdate moves it.
	/// </summary>
	float _respawnOffset = 4f;
	/// <summary>
	/// Once the loop section's x is this far or farther from the camera's x, both sections are
	/// moved.
	/// </summary>
	float _vanishingPointX = 52f;

	GameDirector _director;

	bool _waitingForContinue = false;
	float _continueOriginalY;

	/// <summary>
	/// Gap from start section to loop section, kept when both are moved; e.g. loop at x 40 and
	/// start at x 10 gives 30.
	/// </summary>
	float _startLoopXDiff;

	/// <summary>
	/// Set by the first replay or exit click and not cleared here, so any later click on either
	/// button is ignored.
	/// </summary>
	bool _isBusy;

	void Awake() {
		_instance = this;
	}
	// Use this for initialization
	void Start () {
		GapBlock[] gaps = FindObjectsOfType<GapBlock>();
		foreach (GapBlock gap in gaps) {
			gap.gameObject.SetActive(false);
		}

		_instructions.SetActive(false);
		_scoreText.enabled = false;
		_pauseToggle.gameObject.SetActive(false);

		GameDirector.director.playBackgroundMusic(false);

		// Parks the continue panel off-screen at y -10, the same y dismissContinue slides it back
		// to.
		_continue.transform.position = new Vector3(_continue.transform.position.x, -10f, _continue.transform.position.z);
		
		_startLoopXDiff = _loopSection.transform.position.x - _startSection.transform.position.x;
		StartCoroutine(GameDirector.director.wait(1F, () => {
				showInstructions(true);
		}));

		_director = GameDirector.director;
		_allowContinue = true;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate() {
		if (_director.isGamePaused) { 
			return;
		}
		// Example: camera at x 100, loop section at x 48, distance 52, so the loop goes to x 96
		// and the start section to 96 minus _startLoopXDiff.
		if (Mathf.Abs(_loopSection.transform.position.x - _camera.transform.position.x) >= _vanishingPointX) {
			_loopSection.transform.position = new Vector3(_camera.transform.position.x - _respawnOffset, _loopSection.transform.position.y, _loopSection.transform.position.z);
			_startSection.transform.position = new Vector3(_camera.transform.position.x - _respawnOffset - _startLoopXDiff, _startSection.transform.position.y, _startSection.transform.position.z);
		}
		if (_director._player.IsEnabled && _instructions.activeSelf) {
			showInstructions(false);
		}
	}

	/// <summary>
	/// Instructions and pause button are shown in opposite states; hiding instructions also reveals
	/// the score text, which Start disabled.
	/// </summary>
	public void showInstructions(bool show) {
		_instructions.SetActive(show);
		if(!show) {
			_scoreText.enabled = true;
		}
		showPauseButton(!show);
	}

	public void showPauseButton(bool show) {
		_pauseToggle.gameObject.SetActive(show);
	}

	public void increaseScore() {
		_score++;
		_scoreText.text = _score.ToString();
	}

	public void showLevelEnd(string best) {
		_levelEnd.SetActive(true);
		_levelEnd.transform.FindChild("score").gameObject.GetComponent<Text>().text = _score.ToString();
		_levelEnd.transform.FindChild("best").gameObject.GetComponent<Text>().text = best;

		_scoreText.gameObject.SetActive(false);

		// Every medal is hidden first so that only the one chosen below is visible; _medals needs
		// at least six entries.
		foreach (GameObject medal in _medals) {
			medal.SetActive(false);
		}
		// Example: score 45 fails < 39 but passes < 59, so medals[2] shows. Score 300 matches
		// nothing in the first chain and falls to the > 299 branch, medals[5]. Score 20 or less
		// shows medals[0].
		if(_score > 20) {
			string medalText = string.Empty;
			if(_score < 39) {
				medalText = "bronce";
				_medals[1].SetActive(true);
			} else if(_score < 59) {
				medalText = "plata";
				_medals[2].SetActive(true);
			} else if(_score < 89) {
				medalText = "oro";
				_medals[3].SetActive(true);
			} else if(_score <= 299) {
				medalText = "platino";
				_medals[4].SetActive(true);
			}
			if(_score > 299) {
				medalText = "diamante";
				_medals[5].SetActive(true);
			}
			Debug.Log("Medal: " + medalText);
		} else {
			_medals[0].SetActive(true);
		}
		_levelEnd.transform.FindChild("shine").gameObject.SetActive(_score > 20);

		_pauseToggle.gameObject.SetActive(false);
		
		// MoveFrom starts the panel at y 2.5 and animates it to its placed position over 0.4
		// seconds.
		iTween.MoveFrom(_levelEnd, iTween.Hash("y", 2.5F, "time", .4F));
	}

	public void replayButtonClick() {
		if(_isBusy) {
			return;
		}
		_isBusy = true;
		GameDirector director = GameDirector.director;
		director.soundFX.playOnce(SoundFX.Sounds.MenuButton1);
		director.replayLevel();
	}

	public void exitLevel() {
		if(_isBusy) {
			return;
		}
		_isBusy = true;
		GameDirector director = GameDirector.director;
		director.soundFX.playOnce(SoundFX.Sounds.MenuButton1);
		director.exitLevel(true);
	}

	public void pause() {
		_director.pauseGame(_pauseToggle.isOn);
	}

	public void showContinue() {
		// Makes canContinue false for the rest of the level; in this class only Start sets it
		// back, so one continue per level.
		_allowContinue = false;

		_waitingForContinue = true;
		StartCoroutine(_director.wait(0.3f, () => {
			_continue.SetActive(true);
			iTween.MoveTo(_continue, iTween.Hash("y", -3F, "time", .5F, "easeType", iTween.EaseType.easeOutExpo));
		}));
		// The 3 seconds count from this call, so they include the 0.3-second delay and 0.5-second
		// slide-in above.
		StartCoroutine(_director.wait(3f, () => { 
			if(_waitingForContinue) {
				_waitingForContinue = false;
				dismissContinue(() => {
					_director.levelFailed();
				});
			}
		}));
	}

	public void continueButtonClicked() {
		// A click after the timeout has fired, or a second click, does nothing.
		if (!_waitingForContinue) {
			return;
		}
		_waitingForContinue = false;
		_director.soundFX.playOnce(SoundFX.Sounds.MenuButton1);
		dismissContinue(() => {
			// Finished revives the player; Skipped and any other result each show an alert whose
			// OK button fails the level.
			_director.showAd((ShowResult result) => {
				if (result == ShowResult.Finished) {
					_director._player.continuePlaying();
				} else if (result == ShowResult.Skipped) {
					new Alert("Continuar", "Pa' continuar debes ver el video completo.")
						.SetPositiveButton("OK", () => {
							_director.levelFailed();
						}).Show();
				} else {
					new Alert("Continuar", "No hay ofertas disponibles, por favor trata luego...")
						.SetPositiveButton("OK", () => {
							_director.levelFailed();
						}).Show();
				}
			}, true);
		});
	}

	void dismissContinue(GameDirector.genericCallback callback) {
		iTween.MoveTo(_continue, iTween.Hash("y", -10F, "time", .4F, "easeType", iTween.EaseType.easeInSine));
		// The 0.7-second wait outlasts the 0.4-second slide, so the panel is off-screen before it
		// is deactivated and the callback runs.
		StartCoroutine(_director.wait(0.7f, () => {
			_continue.SetActive(false);
			callback();
		}));
	}
	
	public bool canContinue {
		get {
			// Example: score 9 makes this false, so PlayerController.die goes straight to
			// levelFailed.
			return _allowContinue && Advertisement.IsReady() && _score >= 10;
		}
	}

	public void shareButtonClick() {
		string message = _score + " puntos en "
			+ _director.getLevelName(_director._currentLevelIndex - 1) + " jugando Dale Coquí!";
		// ShareHelper must sit on this same GameObject, or GetComponent returns null and the call
		// throws.
		GetComponent<ShareHelper>().shareScreen(message);
	}
}
