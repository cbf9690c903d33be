/*
 * Base component for timed effects on a GameObject. Start arms a countdown from duration, adds the
 * optional stat modifier to a DefaultBehavior on the same object, then calls ApplyOnStart. Update
 * calls ApplyOnUpdate each frame and disposes the buff when the countdown reaches zero. Dispose
 * removes the modifier and destroys only this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class Buff : MonoBehaviour {

    /// <summary>
    /// A duration of 0 or less never expires, because the countdown only runs while _duration is
    /// positive.
    /// </summary>
    public float duration;
    public StatModifier? modifier;
    
    private float _duration;
    
    public static int GetBuffCount(GameObject target) {
        return target.GetComponents<Buff>().Length;
    }

    /// <summary>
    /// Counts distinct runtime types: two Burning and one Daze give 2.
    /// </summary>
    public static int GetUniqueBuffCount(GameObject target) {
        List<System.Type> tracker = new List<System.Type>();
        foreach (var buff in target.GetComponents<Buff>()) {
            var type = buff.GetType();
            if (!tracker.Contains(type))
                tracker.Add(type);
        }
            
        return tracker.Count;
    }

    /// <summary>
    /// Each buff's own Dispose runs, so subclass cleanup and modifier removal both happen.
    /// </summary>
    public static void Purge(GameObject target) {
        foreach (var buff in target.GetComponents<Buff>()) {
            buff.Dispose();
        }
    }

    public object source { get; set; }

    void Start() {
        Reset();
        ApplyModifier();
        ApplyOnStart();
    }

    void Update() {
        ApplyOnUpdate();

        if (_duration > 0f) {
            _duration -= Time.deltaTime;
            if (_duration <= 0f)
                Dispose();
        }
    }

    void ApplyModifier() {
        if (modifier != null) {
            var behavior = GetComponent<DefaultBehavior>();
            if (behavior != null) {
                behavior.stat.AddModifier(modifier.Value);
            }
        }
    }

    void RemoveModifier() {
        if (modifier != null) {
            var behavior = GetComponent<DefaultBehavior>();
            if (behavior != null) {
                behavior.stat.RemoveModifier(modifier.Value);
            }
        }
    }

    protected virtual void ApplyOnStart() {
        
    }

    protected virtual void ApplyOnUpdate() {

    }

    public virtual void Dispose() {
        RemoveModifier();
        Destroy(this);
    }

    /// <summary>
    /// Restarts the countdown from the current duration; Burning uses this to extend an existing
    /// burn.
    /// </summary>
    public virtual void Reset() {
        _duration = duration;
    }
}
