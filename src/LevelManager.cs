/*
 * Loads a scene through a temporary GameObject that survives scene changes. Load creates it and
 * starts InnerLoad, which shows the Loading scene, waits some frames, then loads the target and
 * destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {
	int _currentWait;
	int _waitTotal = 30;

	public static void Load(string name) {
        GameObject gameObject = new GameObject("LevelManager");
        LevelManager levelManager = gameObject.AddComponent<LevelManager>();
        levelManager.StartCoroutine(levelManager.InnerLoad(name));
    }

	IEnumerator InnerLoad(string name) {
		DontDestroyOnLoad(this.gameObject);
		if(name == "Home" || name == "Store" || name == "RemoveAds" || name == "LevelUnlocked") {
			SceneManager.LoadScene(name);
			// Destroying the object ends this coroutine at the yield, so these four scenes skip
			// the Loading scene.
			Destroy(this.gameObject);
			yield return null; 
		}
	   	SceneManager.LoadScene("Loading");
        // Holds the Loading scene for 30 frames before the target loads.
        while(_currentWait++ < _waitTotal) {
        	yield return null;
        }
		SceneManager.LoadScene(name);
		Destroy(this.gameObject);
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
