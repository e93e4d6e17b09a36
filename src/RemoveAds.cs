using UnityEngine;

public class RemoveAds : MonoBehaviour {
	public GameObject _restoreButton;

	// Use this for initialization
	void Start () {
		//esto solo se debería poder comprar en Iphone platform
		if(Application.platform != RuntimePlatform.IPhonePlayer) {
			// The restore button is shown only on the iPhone player.
			_restoreButton.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void menuButtonClick() {
		GameDirector.director.exitLevel(false);
	}
}
