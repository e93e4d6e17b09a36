/*
 * Scales the pixel insets of four GUITexture buttons by the screen multiply factor once in Start
 * and leaves them hidden. The show and hide methods switch all four together and need Start to
 * have filled _textures.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerTouchControlManager : MonoBehaviour {
    private float multiplyFactor;
	public GUITexture guiLeft;
	public GUITexture guiRight;
	public GUITexture guiJump;
	public GUITexture guiPause;

	/// <summary>
	/// Field used as the loop counter by all three loops.
	/// </summary>
	private int i;
	private List<GUITexture> _textures;

	// Use this for initialization
	void Start () {
		tk2dCamera camera = tk2dCamera.CameraForLayer(0);
		multiplyFactor = ScreenSettings.getMultiplyFactor(camera.ScreenExtents.width, camera.ScreenExtents.height);
		_textures = new List<GUITexture>();
		_textures.Add(guiLeft);
		_textures.Add(guiRight);
		_textures.Add(guiJump);
		_textures.Add(guiPause);
		for (i = 0; i < _textures.Count; i++) {
			Rect inset = _textures[i].pixelInset;
			// Example: factor 1.5 turns an inset at x 10 with width 100 into x 15 with width 150.
			inset.x *= multiplyFactor;
			inset.y *= multiplyFactor;
			inset.width *= multiplyFactor;
			inset.height *= multiplyFactor;
			_textures[i].pixelInset = inset;
			_textures[i].enabled = false;		
		}
		
	}

	public void hideTouchButtons() {
		for (i = 0; i < _textures.Count; i++) {
			_textures[i].enabled = false;		
		}
	}

	public void showTouchButtons() {
		for (i = 0; i < _textures.Count; i++) {
			_textures[i].enabled = true;		
		}
	}
}
