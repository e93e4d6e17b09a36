/*
 * Moves a tk2d camera each late frame so the view centres on a target's position. The height is
 * clamped to a band and x is held at or right of a left limit. Following stops while the target's
 * PlayerController reports death.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	
	public GameObject target;
	public Vector3 offset = new Vector3(0,0,0);
	
	public float interpVelocity = 0.1f;
	public float minDistance = 2f;
	public float followDistance = 4f;
	public float dampTime = 0.15f;
	public float _leftLimit;

	public static Transform _temporaryTarget;

	private PlayerController _player;
	private Transform _t;
	private float _bottom, _top = 3.2f, _orgY = 1.96f;
	private float _startX, _endX;
	private bool _initialized = false;
	private float _halfScreenWidth;
	private tk2dCamera _camera;

	void Awake(){
		_camera = GetComponent<tk2dCamera> ();
	}

	void Start () {
		if (target != null) {
            _t = target.transform;
            _player = _t.GetComponent<PlayerController> ();
		}
	}
	
	/// <summary>
	/// Runs after movement updates, so the camera uses the target's final position for this frame.
	/// </summary>
	void LateUpdate () {
		if (_t) {
			if (_player.IsDead)
				return;

			float newY = _t.position.y;
			// Clamps the height to between _orgY and _top: target y 0 gives 1.96, and y 5 gives
			// 3.2.
			newY = newY < _orgY ? _orgY : newY;
			newY = newY > _top ? _top : newY;


			Vector3 cameraTargetPos = new Vector3 (
				                          _t.position.x,
				                          newY,  
				                          -10);

			if (cameraTargetPos.x <= _leftLimit) {
				cameraTargetPos = new Vector3 (_leftLimit, newY,  -10);
			}

			Vector3 viewPort = _camera.ScreenCamera.WorldToViewportPoint (cameraTargetPos);
			// The difference between the wanted point and the world point at the viewport centre
			// is how far the camera must shift to centre on it.
			Vector3 offset = cameraTargetPos - _camera.ScreenCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, viewPort.z));

			Vector3 newPos = transform.position + offset;
			if (!_initialized) {
				_initialized = true;
				transform.position = newPos;
			}
			else {
				transform.position = newPos;
			}
		}
	}

	/// <summary>
	/// Use this when the target changes after Start, since LateUpdate reads the cached transform
	/// and player rather than the target field.
	/// </summary>
	public void setTarget(GameObject newTarget) {
        target = newTarget;
        _t = target.transform;
        _player = _t.GetComponent<PlayerController> ();
    }

	/// <summary>
	/// Turns true after the first LateUpdate that has a target.
	/// </summary>
	public bool isReady() {
		return _initialized;
	}
}
