using UnityEngine;

public class LevelUnlocked : MonoBehaviour {
	public GameObject _levels;
	public GameObject _coins;

	GameDirector _director;
	bool _isBusy;
	// Use this for initialization
	void Start () {
		_director = GameDirector.director;
		//level muestra es +1, porque el actual es el siguiente al que deberia salir para este caso!
		int lvlIndex = _director._currentLevelIndex + 1;
		_levels.transform.FindChild("level" + lvlIndex).gameObject.SetActive(true);
		// Looks up the coin colour from the definition at _currentLevelIndex - 1. _coins needs a
		// child with exactly that name.
		string coinColor = _director._levelDefinitions[_director._currentLevelIndex - 1].coinsName;
		_coins.transform.FindChild(coinColor).gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void playButtonClick() {
		if(_isBusy) {
			return;
		}
		_isBusy = true;
		_director.soundFX.playOnce(SoundFX.Sounds.MenuButton1);
		// The index advances before loading, and _isBusy stops a second tap from advancing it
		// again.
		_director._currentLevelIndex++;
        _director.loadLevel(_director._currentLevelIndex);
	}
}
