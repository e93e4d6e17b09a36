using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component does no per-frame work.
/// </summary>
public class GapBlock : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
