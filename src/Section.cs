using UnityEngine;

public class Section : MonoBehaviour {
	private float _id;
	// Use this for initialization
	void Start() {
		
	}
	
	// Update is called once per frame
	void Update() {
	
	}
}
