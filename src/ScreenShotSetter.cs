/*
 * Shows the application's stored screenshot on this object's UITexture when it starts.
 */
using UnityEngine;

public class ScreenShotSetter : MonoBehaviour {
	// Use this for initialization
	void Start () {
		UITexture tex = this.GetComponent<UITexture> ();
		tex.mainTexture = (ApplicationController.Instance.screenShot as Texture);
	}
}
