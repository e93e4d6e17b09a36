/*
 * Averages the screen's width and height ratios to a 768 by 1024 base; e.g. 1536 by 2048 gives 2.
 */
using UnityEngine;

public class ScreenSettings : MonoBehaviour {
	public const float BASE_RESOLUTION_X = 768f;
	public const float BASE_RESOLUTION_Y = 1024f;

	public static float getMultiplyFactor(float width, float height) {
	    float xFactor = UnityEngine.Screen.width / BASE_RESOLUTION_X;
	    float yFactor = UnityEngine.Screen.height / BASE_RESOLUTION_Y;
	    float factor = (xFactor + yFactor) / 2f;
	    return factor;
	}
}
