/*
 * Shows collected coins as "coins/total" and raises CoinsCollected when the count reaches the
 * total.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinCount : MonoBehaviour {

	public Text _text;
	public delegate void coinsCollected();
	public event coinsCollected CoinsCollected;
	public int _totalCoins = 0, _coins = 0;

	void Awake(){
    }

	void Start () {
		_text.text = _coins + "/" + _totalCoins;
	}
	
	void Update () {
		if (_text.text != _coins + "/" + _totalCoins) {
			_text.text = _coins + "/" + _totalCoins;			
		}	
	}

	public void addCoins(int newCoins) {
		// With a total of 10 and 9 coins held, the count becomes 10 and the event fires; the count
		// never goes above the total.
		if (_coins + 1 >= _totalCoins) {
			_coins++;
			if (_coins > _totalCoins) {
				_coins = _totalCoins;	
			}
			CoinsCollected();
		} else {
			_coins += newCoins;
		}

		_text.text = _coins + "/" + _totalCoins;
	}

	public void hide() {
	}
}
