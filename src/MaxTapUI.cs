/*
 * Shows a tap counter's progress on a slider. Each registered tap also shakes and pop-scales the
 * counter label and plays an optional sound. Both tweens are built once in Awake with auto-cleanup
 * off so they can be replayed, and they are released in OnDestroy.
 */
using UnityEngine;
using DaikonForge.Tween;

public class MaxTapUI : MonoBehaviour, IBackButtonResponder
{
	public UILabel			counterLabel;
	public UISlider			slider;
    public AudioClip        tapSound;

	TweenShake				tweenShake;
	Tween<Vector3>			tweenScale;

	public GameObject responderObject{ get{ return gameObject; } }
	public int depth{ get; set; }

	void Awake()
	{
		// The shake starts from the label's current local position, and ShakeLabel writes each
		// shaken value back onto the label.
		tweenShake = TweenShake.Obtain()
			.SetStartValue( counterLabel.transform.localPosition )
			.SetShakeMagnitude( 50f )
			.SetShakeSpeed( 100f )
			.SetDuration( 0.1f )
			.SetAutoCleanup( false )
			.OnExecute( ShakeLabel );

		tweenScale = counterLabel.transform.TweenScale()
			.SetStartValue( new Vector3( 0.1f, 0.1f, 1f ) )
			.SetEndValue( Vector3.one )
			.SetDuration( 0.1f )
			.SetEasing( TweenEasingFunctions.EaseOutBack )
			.SetAutoCleanup( false );
	}

	void OnEnable()
	{
		UIController.Instance.RegisterResponder( this );
	}

	void OnDisable()
	{
		UIController.Instance.RemoveResponder( this );
	}

	public void RespondToBackButton()
	{
	}

	void OnDestroy()
	{
		tweenShake.Release();
		tweenShake = null;
		tweenScale.Release();
		tweenScale = null;
	}

	void RegisterTap( float ratio )
	{
		slider.value = ratio;
		
		// Stop then Rewind restarts each effect from its start, so rapid taps replay it instead of
		// continuing a running one.
		tweenShake
			.Stop()
			.Rewind()
			.Play();

		tweenScale
			.Stop()
			.Rewind()
			.Play();

        if( tapSound )
            tapSound.PlayOneShot( false );
	}

	/// <summary>
	/// Moves the slider without any tap feedback.
	/// </summary>
	void UpdateCounter( float ratio )
	{
		slider.value = ratio;
	}

	void ShakeLabel( Vector3 shake )
	{
		counterLabel.transform.localPosition = shake;
	}
}
