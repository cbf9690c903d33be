/*
 * Keeps one active instance that sets timeScale when it wakes and restores it when destroyed. A
 * second instance either replaces the first or removes itself, depending on its own
 * overrideIfExists.
 */
using UnityEngine;

public class TimeScaleController : MonoBehaviour {

    static TimeScaleController _instance;

    public float scaleOnAwake = 0;
    public float scaleOnDestroy = 1;
    public bool overrideIfExists = false;

    void Awake () {
        if(_instance == null)
        {
            _instance = this;
            Time.timeScale = scaleOnAwake;
        }
        else
        {
            if(overrideIfExists)
            {
                var copy = _instance;
                _instance = this;
                Time.timeScale = scaleOnAwake;
                // The replaced instance is no longer _instance, so its OnDestroy leaves timeScale
                // alone.
                Destroy(copy);
            }
            else
            {
                // This duplicate never became _instance, so its OnDestroy does not touch
                // timeScale.
                Destroy(this);
            }
        }
	}

    void OnDestroy () {
        if(_instance == this)
        {
            Time.timeScale = scaleOnDestroy;
            _instance = null;
        }
    }
}
