/*
 * Base behaviour for UI menus and dialogs. Enter sets the optional title, stores a completion
 * callback and activates the object. Activation runs OnEnable, which hides the panel, registers
 * the menu as a back-button responder and starts LoadMenu. LoadMenu waits one frame, restores the
 * alpha and hands the callback to UIController's transition. An optional delay keeps Close from
 * working until it elapses.
 */
using System;
using System.Collections;
using UnityEngine;

public class BaseMenu : MonoBehaviour, IBackButtonResponder
{
    public string menuTitle;
    public bool closeOnDefault = true;
    public bool destroyOnExit;
    /// <summary>
    /// Seconds of real time after enabling during which Close is ignored; zero or less allows
    /// closing at once.
    /// </summary>
    public float closeDelay;

    private Action callback;

    /// <summary>
    /// The panel alpha captured at enable time, so LoadMenu can restore it after the one-frame
    /// hidden period.
    /// </summary>
    private float defaultAlpha;
    protected bool readyToClose;

    public virtual GameObject responderObject
    {
        get { return gameObject; }
    }

    public virtual int depth
    {
        get; set;
    }

    private void OnEnable()
    {
		var panel = GetComponent<UIPanel>();
		if(panel != null)
		{
			defaultAlpha = panel.alpha;
			panel.alpha = 0;
		}

		if(closeDelay > 0)
		{
			readyToClose = false;
			Coroutiner.WaitAndDoRealtime(closeDelay, () =>
			{
				readyToClose = true;
			});
		}
		else
		{
			readyToClose = true;
		}

        UIController.Instance.RegisterResponder(this);

		StartCoroutine(LoadMenu());
    }

    protected virtual IEnumerator LoadMenu()
    {
        // The one-frame wait lets subclasses and the first render settle while the panel is still
        // fully transparent.
        yield return null;

        var panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.alpha = defaultAlpha;
        }

		// The callback here is the one stored by the last Enter call, or null.
		UIController.Instance.TransIn(gameObject, callback);
    }

    protected virtual void OnDisable()
    {
        UIController.Instance.RemoveResponder(this);
    }

    public virtual void RespondToBackButton()
    {
        if (closeOnDefault)
            Close();
    }

    /// <summary>
    /// Both AddListener overloads are empty hooks for subclasses to override.
    /// </summary>
    public virtual void AddListener(System.Action callback)
    {
    }

    public virtual void AddListener<T>(System.Action<T> callback)
    {
    }

    public void Enter(System.Action callback = null)
    {
        // A null or empty title leaves the current top-panel title unchanged.
        if (menuTitle != null && !menuTitle.Equals(string.Empty))
        {
            TopPanel.title = Localization.Get(menuTitle);
        }

        // The callback has to be stored before activation, because activating triggers OnEnable
        // and LoadMenu, which read it.
        this.callback = callback;
        NGUITools.SetActive(gameObject, true);
    }

    public virtual void Enter(System.Action callback = null, params object[] o)
    {
        Enter(callback);
    }

    public void Exit(System.Action callback = null)
    {
        UIController.Instance.ShowObject(gameObject, false, callback);
        UIController.Instance.RemoveResponder(this);
    }

    public virtual void Exit(System.Action callback = null, params object[] o)
    {
        Exit(callback);
    }

    public T FindComponentInChildren<T>() where T : Component
    {
        return GetComponentInChildren<T>();
    }

    /// <summary>
    /// While the close delay is still running, Close does nothing, and the back button does nothing
    /// either.
    /// </summary>
    public virtual void Close()
    {
        if (readyToClose)
            Exit();
    }
}
