// Stand-in for 2D Toolkit's camera: it wraps the Camera on its object and tells the visible world
// rectangle.
using UnityEngine;

public class tk2dCamera : MonoBehaviour {
	public Camera ScreenCamera {
		get { return GetComponent<Camera>(); }
	}

	public Rect ScreenExtents {
		get {
			Vector3 min = ScreenCamera.ViewportToWorldPoint(new Vector3(0, 0, 0));
			Vector3 max = ScreenCamera.ViewportToWorldPoint(new Vector3(1, 1, 0));
			return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
		}
	}

	public static tk2dCamera CameraForLayer(int layer) {
		return FindObjectOfType<tk2dCamera>();
	}
}
