/*
 * Captures the screen to a PNG under the persistent data path. On Android, it then opens the
 * system share chooser with that image and a message. shareScreen starts the capture coroutine,
 * and that coroutine starts the sharing one once the file is written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ShareHelper : MonoBehaviour {
	public void shareScreen(string text) {
		StartCoroutine(takeScreenshotAndSave(text));
	}

	private IEnumerator takeScreenshotAndSave(string text) {
		string path = string.Empty;

		// ReadPixels needs the frame fully rendered, so the capture waits for the end of the
		// frame.
		yield return new WaitForEndOfFrame();

		Texture2D screenImage = new Texture2D(Screen.width, Screen.height);

		screenImage.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
		screenImage.Apply();

		byte[] imageBytes = screenImage.EncodeToPNG();
		// The encoded bytes are kept, so the texture can be destroyed before writing the file.
		Destroy(screenImage);

		Directory.CreateDirectory(Application.persistentDataPath + "/GameOverScreenShot");
		
		// A fixed file name, so each share overwrites the previous image.
		path = Application.persistentDataPath + "/GameOverScreenShot/DaleCoquiHighScore.png";
		
		File.WriteAllBytes(path, imageBytes);

		StartCoroutine(shareScreenshot(text, path));
	}

	private IEnumerator shareScreenshot(string textToShare, string destination) {
		Debug.Log(destination);

		// On other platforms the coroutine only logs the path.
		if(Application.platform == RuntimePlatform.Android){//android sharing

			string subject = textToShare;
			string url = "http://www.runner-game.example"; 
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			
			intentObject.Call<AndroidJavaObject>("setAction",intentClass.GetStatic<string>("ACTION_SEND")); 
			
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);
			
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			// The text extra adds a fixed suffix after the message; the subject carries the
			// message alone.
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), textToShare + " " + url); 
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject); 
			intentObject.Call<AndroidJavaObject>("setType", "image/png");
			
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			// The chooser lets the user pick the target app and is started from Unity's current
			// activity.
			AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject,"Share your score"); //share dialog title
			currentActivity.Call("startActivity", chooser); //open share dialog
		}
		yield return null;
	}
}
