using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows an ad and hands its result to the callback; with no ad ready the callback gets Failed.
/// </summary>
public class UnityAdsHelper : MonoBehaviour {
	public delegate void adResultCallback(ShowResult result);

	public void ShowAd(adResultCallback callback) {
		if (!Advertisement.IsReady()) {
			callback(ShowResult.Failed);
			return;
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = (result) => callback(result);
		Advertisement.Show(options);
	}
}
