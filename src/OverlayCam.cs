/*
 * Each frame, fits a second camera's viewport to a UI widget's screen rectangle. It can also scale
 * the camera's orthographic size so world units look the same size as on the main camera.
 */
using UnityEngine;

public class OverlayCam : MonoBehaviour {
	public Camera 		cam;
	public UIWidget		widgetRef;
	public bool			matchSize;
	
	private Camera		mainCam;
	
	void Update () {
		// worldCorners index 0 is bottom-left and 2 is top-right, so w and h come out positive.
		Vector3[] corners = widgetRef.worldCorners;

		Vector3 bottom 	= UICamera.mainCamera.WorldToScreenPoint(corners[0]);
		Vector3 top 	= UICamera.mainCamera.WorldToScreenPoint(corners[2]);
		
		float x	= bottom.x;
		float y = bottom.y;
		
		float w = top.x - bottom.x;
		float h = top.y - bottom.y;
		
		Rect overlayRect = new Rect(x, y, w, h);
		
		cam.pixelRect = overlayRect;
		
		if (matchSize) {
			if (mainCam == null) {
				mainCam = Camera.main;
			}
			// For example, a 480 px overlay on a 1920 px main camera gives 0.25, so size 5 becomes
			// 1.25.
			float aspectRatio = (float)cam.pixelWidth/(float)mainCam.pixelWidth;
			
			cam.orthographicSize = mainCam.orthographicSize * aspectRatio;
		}
	}
}
