/*
 * Base for tutorials whose completion is stored in SecurePrefs under saveKey. OnStart(controller)
 * keeps the controller, then runs the subclass's OnStart, or goes straight to OnEnd if already
 * done; OnEnd clears the started flag and records completion.
 */
using UnityEngine;
using FullInspector;

public abstract class AbstractTutorial : ITutorial
{
    public string saveKey = null;

    private bool _isStarted = false;

    [NotSerialized]
    public bool isStarted { get { return _isStarted; } }

    public bool autoStart { get; set; }

    protected ITutorialController controller;

    [NotSerialized]
    public bool IsDone
    {
        get
        {
            int value = 0;

            // A null or empty saveKey is never read or written, so such a tutorial always counts
            // as not done.
            if (saveKey != null && !saveKey.Equals(string.Empty))
            {
                value = SecurePrefs.GetInt(saveKey, 0);
            }

            return value != 0;
        }
    }

    public void OnStart(ITutorialController controller)
    {
        this.controller = controller;

        if (!IsDone)
        {
            _isStarted = true;

            OnStart();
        }
        else
        {
            // An already completed tutorial skips its body but still passes through OnEnd.
            OnEnd();
        }
    }
    protected static void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }

    protected static T FindObjectOfType<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    public abstract void OnStart();
    public abstract void OnUpdate();
    public virtual void OnEnd()
    {
        _isStarted = false;

        if (saveKey != null && !saveKey.Equals(string.Empty))
        {
            // IsDone treats any nonzero value as done.
            SecurePrefs.SetInt(saveKey, 1);
        }
    }
}
