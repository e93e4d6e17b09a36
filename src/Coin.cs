/*
 * Handles a coin that the player collects through a trigger. On first contact with a live player,
 * it plays a sound and adds one coin to the director's counter. It then swaps the coin for a
 * points label that rises and fades. A reset restores the coin, so it can be collected again.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	private bool _collected;
	private GameObject _points;
	private GameObject _coin;
	private GameDirector _director;

	private Vector3 _orgPointsPos;

	void Start () {
		_director = GameDirector.director;
        _points = transform.FindChild("points").gameObject;
        _coin = transform.FindChild("coin").gameObject;
		// Keeps the label's original y so that resetCoin can put it back after the upward tween.
		_orgPointsPos = _points.transform.position;
	}
	
	void FixedUpdate () {
	}

    void Update() {

    }

    void OnTriggerEnter2D(Collider2D target) {
        if(_collected)
		    return;
        if (target.gameObject.tag == "Player") {

			if (_director._player.IsDead)
				return;

			// Set before the effects run, so repeated trigger contacts are ignored until the
			// reset.
			_collected = true;
			_director.soundFX.playOnce (SoundFX.Sounds.Coin);
			_director._coinCount.addCoins (1);
			_coin.SetActive (false);
			_points.SetActive (true);
			iTween.MoveBy (_points, iTween.Hash ("y", 0.5f, "time", 0.1f));
			// When the fade ends, iTween calls resetCoin on this object.
			iTween.FadeTo (_points, iTween.Hash ("alpha", 0, "delay", 0.1f, "time", 0.5, "oncomplete", "resetCoin", "oncompletetarget", gameObject));
        }
    }

	private void resetCoin() {
		StartCoroutine(_director.wait (3, delegate() {
			_collected = false;
			iTween.FadeTo(_points, 1, 0.0f);
			_points.transform.position = new Vector3(_points.transform.position.x, _orgPointsPos.y, _points.transform.position.z);
			_points.SetActive(false);
			_coin.SetActive (true);
		}));
	}
  
}
