/*
 * Sizes an orthographic camera from a target resolution and pixels per unit, and provides position
 * and rotation shakes, zoom and focus. Awake registers the first main camera as Instance, sets the
 * size for the chosen StretchMode, and obtains two tweens. Each tween step calls Shake or
 * ShakeRotation, and AfterShake runs when a tween completes. OnDestroy releases both tweens.
 * Reset, called before every shake, restores zoom, position and rotation.
 */
using DaikonForge.Tween;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public enum StretchMode
	{
		Fixed = 0,
		Stretch = 1,
		FitWidth = 2,
		FitHeight = 3
	}

	public int targetWidth;

	public int targetHeight;

	public int pixelsToUnits;

	public StretchMode stretchMode;

	/// <summary>
	/// Base orthographic size from Awake; Zoom divides it by sizeScale.
	/// </summary>
	private float size = 1f;

	private float sizeScale = 1f;

	private TweenShakeVector posShaker;

	private TweenShake rotShaker;

	public Vector3 defaultPos = new Vector3(0f, 0f, -10f);

	public static GameCamera Instance { get; private set; }

	private void Awake()
	{
		// Only a camera that is Camera.main becomes Instance, and only the first one to wake.
		if (Instance == null && Camera.main == GetComponent<Camera>())
		{
			Instance = this;
		}
		float ratio = 1f;
		switch (stretchMode)
		{
		case StretchMode.Fixed:
			// Fixed keeps the target size in pixels and centres the viewport. For example a 640
			// target on a 1280 wide screen starts at x 0.25. Width uses the width ratio and height
			// the height ratio.
			ratio = (float)targetHeight / (float)Screen.height;
			GetComponent<Camera>().rect = new Rect((float)(Screen.width - targetWidth) / (float)(2 * Screen.width), (float)(Screen.height - targetHeight) / (float)(2 * Screen.height), (float)targetWidth / (float)Screen.width, ratio);
			// Half the target height in world units: a 640 pixel height at 100 pixels per unit
			// gives 3.2.
			size = (float)targetHeight / (float)(2 * pixelsToUnits);
			break;
		case StretchMode.Stretch:
		case StretchMode.FitWidth:
			// A 1280x720 target on a 1440x1080 screen gives ratio 1.333, so the size grows by a
			// third and the full target width stays visible.
			ratio = (float)(targetWidth * Screen.height) / (float)(targetHeight * Screen.width);
			size = ratio * (float)targetHeight / (float)(2 * pixelsToUnits);
			break;
		case StretchMode.FitHeight:
			size = (float)targetHeight / (float)(2 * pixelsToUnits);
			break;
		}
		GetComponent<Camera>().orthographicSize = size;
		transform.position = defaultPos;
		posShaker = TweenShakeVector.Obtain().OnExecute(Shake).OnComplete(AfterShake);
		rotShaker = TweenShake.Obtain().OnExecute(ShakeRotation).OnComplete(AfterShake);
	}

	private void OnDestroy()
	{
		posShaker.Release();
		posShaker = null;
		rotShaker.Release();
		rotShaker = null;
	}

	/// <summary>
	/// The finished tween is identified by reference, so only the axis it moved is restored.
	/// </summary>
	private void AfterShake(TweenBase sender)
	{
		if (sender == posShaker)
		{
			transform.localPosition = defaultPos;
		}
		else if (sender == rotShaker)
		{
			transform.rotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Only x and y follow the shake; z keeps the camera's depth.
	/// </summary>
	private void Shake(Vector3 pos)
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.x = pos.x;
		localPosition.y = pos.y;
		transform.localPosition = localPosition;
	}

	public void Shake(Vector2 amount, float duration, float delay = 0f, bool increasing = false)
	{
		Reset();
		posShaker.SetStartValue(Vector3.zero).SetShakeMagnitude(amount)
			.SetIncreasing(increasing)
			.SetDuration(duration);
		if (delay > 0f)
		{
			posShaker.SetDelay(delay);
		}
		// Stop and Rewind restart the shake from the start even if one is running.
		posShaker.Stop().Rewind().Play();
	}

	/// <summary>
	/// Only the z angle is changed, leaving x and y rotation as they are.
	/// </summary>
	private void ShakeRotation(Vector3 rot)
	{
		Quaternion rotation = transform.rotation;
		Vector3 eulerAngles = rotation.eulerAngles;
		eulerAngles.z = rot.z;
		rotation.eulerAngles = eulerAngles;
		transform.rotation = rotation;
	}

	public void ShakeRotation(float amount, float duration, float delay = 0f, bool increasing = false)
	{
		Reset();
		// Rotation shakes always use a shake speed of 100.
		rotShaker.SetStartValue(Vector3.zero).SetShakeMagnitude(amount).SetShakeSpeed(100f)
			.SetIncreasing(increasing)
			.SetDuration(duration);
		if (delay > 0f)
		{
			rotShaker.SetDelay(delay);
		}
		rotShaker.Stop().Rewind().Play();
	}

	public void Zoom(float zoom)
	{
		sizeScale = zoom;
		// A zoom of 2 halves the orthographic size, so the view shows half as much.
		GetComponent<Camera>().orthographicSize = size / sizeScale;
	}

	public void FocusTo(GameObject o, Vector3 offset)
	{
		Vector3 position = o.transform.position + offset;
		// The target's depth is replaced with the default camera depth.
		position.z = defaultPos.z;
		transform.position = position;
	}

	public void FocusTo(GameObject o)
	{
		FocusTo(o, default(Vector3));
	}

	public void Reset()
	{
		Zoom(1f);
		transform.localPosition = defaultPos;
		transform.rotation = Quaternion.identity;
	}
}
