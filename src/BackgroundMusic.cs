/*
 * Exposes level-complete and level-failed audio clips as inspector fields; its update methods are
 * empty.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour {
    public AudioClip _levelCompleteMusic;
    public AudioClip _levelFailedMusic;


    void Start () {
	}
	
	void Update () {
	}
}
