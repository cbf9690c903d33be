/*
 * Walks the player through two buttons once a game starts. It covers the screen with a blocker,
 * waits, then highlights the Zeus button. When that highlight is destroyed it highlights the
 * Poseidon button, and when that one goes the tutorial ends. Each step polls every frame until its
 * target exists, and each highlight carries an ObjectNotifier whose destroy callback starts the
 * next coroutine. Time is held at zero from the Zeus highlight until OnEnd, which restores it only
 * if this class paused it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BlessingTutorial : AbstractTutorial {
    
    public GameObject emptyBlocker;
    public GameObject dynamicBlocker;
    public float delay;

    GameObject _emptyBlocker;
    BaseMenu controlGUI;
    /// <summary>
    /// Set only when this tutorial pauses time, so OnEnd sets timeScale back to 1 only for a pause
    /// it made itself.
    /// </summary>
    bool stoppedBySelf;
    /// <summary>
    /// While true, OnUpdate forces timeScale back to zero on every update, overriding any other
    /// change to it.
    /// </summary>
    bool forcePause;

    /// <summary>
    /// Subscribed in OnStart, so it runs when a game starts.
    /// </summary>
    void OnGameStart()
    {
        _emptyBlocker = UIController.Instance.Show(emptyBlocker);
        Coroutiner.StartCoroutineDelegate(ShowZeusButton());
    }

    IEnumerator ShowZeusButton()
    {
        // Waits in scaled time, before this tutorial has paused anything.
        yield return new WaitForSeconds(delay);

        // The control GUI may not exist yet after the delay, so it is looked up each frame until
        // found. The result stays in controlGUI for the later steps.
        while(controlGUI == null)
        {
            controlGUI = UIController.Instance.GetComponentInChildren<VButtonControlGUI>() as BaseMenu;
            yield return null;
        }
        
        GameObject zeusBtn = null;
        while(zeusBtn == null)
        {
            // Find returns null while the button is missing: poll again.
            Transform zeusTrans = controlGUI.transform.Find("Common/ZeusBtn");
            zeusBtn = zeusTrans != null ? zeusTrans.gameObject : null;
            yield return null;
        }
        
        yield return new WaitForSeconds(0.1f);

        // Both flags are set with the pause: stoppedBySelf lets OnEnd undo it, and forcePause
        // keeps it in effect.
        stoppedBySelf = true;
        forcePause = true;
        Time.timeScale = 0f;

        GameObject blocker = UIController.Instance.Show(dynamicBlocker, zeusBtn, Localization.Get("tutorial.blessing.label.7"));
        ObjectNotifier notifier = blocker.AddComponent<ObjectNotifier>();
        // Destroying the Zeus highlight moves on to the Poseidon step.
        notifier.onDestroyDelegate = () => {
            Coroutiner.StartCoroutineDelegate(ShowPoseidonButton());
        };
    }

    IEnumerator ShowPoseidonButton()
    {
        // Only whole frames are waited here, because time is paused and a WaitForSeconds would
        // never finish.
        yield return null;
        GameObject posBtn = null;

        while(posBtn == null)
        {
            Transform posTrans = controlGUI.transform.Find("Common/PoseidonBtn");
            posBtn = posTrans != null ? posTrans.gameObject : null;
            yield return null;
        }

        GameObject blocker = UIController.Instance.Show(dynamicBlocker, posBtn, Localization.Get("tutorial.blessing.label.8"));
        ObjectNotifier notifier = blocker.AddComponent<ObjectNotifier>();
        notifier.onDestroyDelegate = () => {
            Coroutiner.StartCoroutineDelegate(ShowBlessingLimit());
        };
    }

    IEnumerator ShowBlessingLimit()
    {
        // The blessing limit highlight below is left out: the step ends here.
        OnEnd();
        yield break;
        InGameMenu dialog = null;

        while(dialog == null)
        {
            dialog = controlGUI.FindComponentInChildren<InGameMenu>();
            yield return null;
        }

        Transform blessingLimitTrans = dialog.transform.Find("BlessingLimitText");

        while(!blessingLimitTrans.gameObject.activeInHierarchy)
        {
            yield return null;
        }

        GameObject blocker = UIController.Instance.Show(dynamicBlocker, blessingLimitTrans.gameObject, Localization.Get("tutorial.blessing.label.2"));
        ObjectNotifier notifier = blocker.AddComponent<ObjectNotifier>();
        notifier.onClickDelegate = () => {
            OnEnd();
        };
    }

    /// <summary>
    /// Subscribes to game start and registers for updates; OnEnd reverses both.
    /// </summary>
    public override void OnStart ()
    {
        ApplicationController.Instance.onStartGame += OnGameStart;
        controller.RegisterUpdate(this);
    }

    /// <summary>
    /// Registered in OnStart, but it does nothing until forcePause is set.
    /// </summary>
    public override void OnUpdate ()
    {
        if(forcePause)
        {
            Time.timeScale = 0f;
        }
    }

    public override void OnEnd ()
    {
        controller.RemoveUpdate(this);
        // The blocker shown at game start stays up through both steps and is removed only here.
        _emptyBlocker.Recycle();
        forcePause = false;
        if(stoppedBySelf)
        {
            Time.timeScale = 1f;
        }
        ApplicationController.Instance.onStartGame -= OnGameStart;
        base.OnEnd();
    }
}
