/*
 * Once on Awake, sets the camera's pixel rect to a fixed aspect ratio that fills the screen width
 * or height and is centred on the other axis.
 */
using UnityEngine;

[RequireComponent(typeof (Camera))]
public class CameraViewportRatioController : MonoBehaviour {
	public enum AspectType {
		Width,
		Height
	}
	
	public AspectType aspectType;
	public float aspectRatioWidth = 2;
	public float aspectRatioHeight = 3;
	
	void Awake () {
		Rect rect = new Rect();
		if (aspectType == AspectType.Width) {
			rect.width = Screen.width;
			// E.g. on a 1080x1920 screen at 2:3, height is 1080 / 2 * 3 = 1620 and y is (1920 -
			// 1620) / 2 = 150.
			rect.height = rect.width / aspectRatioWidth * aspectRatioHeight;
			rect.y = (Screen.height - rect.height) / 2;
		} else if (aspectType == AspectType.Height) {
			rect.height = Screen.height;
			rect.width = rect.height / aspectRatioHeight * aspectRatioWidth;
			rect.x = (Screen.width - rect.width) / 2;
		}
		GetComponent<Camera>().pixelRect = rect;
	}
}
