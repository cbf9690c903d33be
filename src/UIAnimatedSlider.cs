/*
 * Moves an NGUI UISlider toward a new value with an eased tween instead of jumping there. Awake
 * builds one reusable tween that writes each in-between value into the slider, and setting value
 * restarts it from wherever the slider currently is. While no tween is running, Update copies the
 * slider's value back into the stored target, so changes made to the slider elsewhere are picked
 * up. Up and Down only fire a "play" trigger on their optional animators.
 */
using UnityEngine;
using UnityEngine.UI;


using DaikonForge.Tween;

[RequireComponent(typeof(UISlider))]
[AddComponentMenu("NGUI/UI/NGUI Animated Slider")]
public class UIAnimatedSlider : MonoBehaviour
{
    public float duration = 0.3f;

    public float delay = 0;

    public EasingType easing;

    public Animator upAnimator;
    public Animator downAnimator;

    private UISlider slider;

    private Tween<float> tween;
    
    private float _value;

    public float value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
            // Nothing happens when the slider already shows the new value; with a duration of zero
            // or less the slider snaps straight to it.
            if(slider.value != _value)
            {
                if(duration > 0)
                {
                    PlayTween();
                }
                else
                {
                    slider.value = _value;
                }
            }
        }
    }

    void Awake()
    {
        slider = GetComponent<UISlider>();
        // Easing, delay and duration are read only here, so changing them in the inspector later
        // does not affect the tween; auto cleanup is off so the same tween can be replayed on
        // every change and is released only in OnDestroy.
        tween = Tween<float>.Obtain()
            .SetEasing(TweenEasingFunctions.GetFunction(easing))
            .OnExecute(UpdateSlider)
            .SetAutoCleanup(false);

        if(delay > 0)
            tween.SetDelay(delay);
        if(duration > 0)
            tween.SetDuration(duration);

        _value = slider.value;
    }

    void Update()
    {
        // Only while the tween is idle, so a running animation is never overwritten by the
        // slider's in-between values.
        if (tween != null && tween.State != TweenState.Playing && tween.State != TweenState.Started)
        {
            _value = slider.value;
        }
    }

    void OnDestroy()
    {
        if (tween != null)
        {
            tween.Release();
            tween = null;
        }
    }
    
    private void UpdateSlider(float val)
    {
        slider.value = val;
    }
	
    private void PlayTween()
    {
        // Starting from the slider's current value lets a new target set mid-animation continue
        // smoothly from where the slider is, rather than from the old start.
        tween.SetStartValue(slider.value)
            .SetEndValue(_value)
            .Stop()
            .Rewind()
            .Play();
    }

    public void Up()
    {
        if(upAnimator != null)
            upAnimator.SetTrigger("play");
    }

    public void Down()
    {
        if(downAnimator != null)
            downAnimator.SetTrigger("play");
    }
}
