/*
 * Runs one tutorial step that waits for a named menu under the UI controller, finds a widget
 * inside it by a path of child names, and shows a blocker that highlights that widget. An optional
 * auxiliary blocker covers the screen during the search. The step ends through OnEnd when the
 * highlight blocker is destroyed or the widget is clicked. OnEnd then undoes the optional pause,
 * the blockers and the click notifier.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BlockWidget : AbstractTutorial {
    
    public GameObject auxiliaryBlocker;
    public GameObject dynamicBlocker;
    public string menuType;
    public string[] widgetNames;
    public string label;
    public bool localize;
    public bool pauseGame;
    public bool deepSearch;

    protected GameObject _auxBlocker;
    protected Component dialog;
    protected GameObject blocker;
    protected ObjectNotifier notifier;

    /// <summary>
    /// Checks obj for a component of the given type name, then checks its children in order until
    /// one matches. With deepSearch, each child's whole subtree is searched before the next child;
    /// otherwise only direct children are checked.
    /// </summary>
    protected Component GetMenuFromChild(Component obj, string type)
    {
        Component menu = null;
        menu = obj.GetComponent(type);
        Transform objTrans = obj.transform;
        for(int i = 0; menu == null && i < objTrans.childCount; i++)
        {
            if(deepSearch)
                menu = GetMenuFromChild(objTrans.GetChild(i), type);
            else
                menu = objTrans.GetChild(i).GetComponent(type);
        }
        return menu; 
    }

    /// <summary>
    /// Searches each top-level child of the UI controller in order and returns the first match, or
    /// null.
    /// </summary>
    protected Component GetMenuFromController(string type)
    {
        Transform objTrans = UIController.Instance.transform;
        for(int i = 0; i < objTrans.childCount; i++)
        {
            Component menu = GetMenuFromChild(objTrans.GetChild(i), type);
            if(menu != null)
                return menu;
        }
        return null;
    }

    /// <summary>
    /// Shows the highlight around widget; destroying that blocker ends the step. The notifier here
    /// is a local, so the notifier field keeps only the one TrackWidget adds.
    /// </summary>
    protected virtual void Block(GameObject widget){
        blocker = UIController.Instance.Show(dynamicBlocker, widget, localize ? Localization.Get(label) : label);

        ObjectNotifier notifier = blocker.AddComponent<ObjectNotifier>();
        notifier.onDestroyDelegate = () => {
            OnEnd();
        };
    }

    /// <summary>
    /// A click on the widget itself also ends the step. OnEnd destroys this notifier so it does not
    /// stay on the widget.
    /// </summary>
    protected virtual void TrackWidget(GameObject widget){
        notifier = widget.AddComponent<ObjectNotifier>();
        notifier.onClickDelegate = () => {
            OnEnd();
        };
    }

    protected virtual IEnumerator SearchForWidget(){
        if(auxiliaryBlocker != null)
        {
            _auxBlocker = UIController.Instance.Show(auxiliaryBlocker);
        }
        yield return null;

        dialog = null;

        // Polls once per frame until the menu appears.
        while(dialog == null)
        {
            dialog = GetMenuFromController(menuType);
            yield return null;
        }

        Transform widgetTrans = dialog.transform;
        foreach(string widgetName in widgetNames)
        {
            widgetTrans = widgetTrans.Find(widgetName);
        }
        GameObject widget = widgetTrans.gameObject;

        // The widget may exist but be inactive, so this waits at least one frame and until the
        // widget is active in the hierarchy.
        do
        {
            yield return null;
        }
        while(!widget.activeInHierarchy);

        // OnUpdate is registered only here, so only pausing steps force timeScale to zero on each
        // update.
        if(pauseGame)
        {
            Time.timeScale = 0f;
            controller.RegisterUpdate(this);
        }

        Block(widget);
        TrackWidget(widget);

        if(_auxBlocker != null)
        {
            _auxBlocker.Recycle();
            _auxBlocker = null;
        }
    }

    public override void OnStart ()
    {
        Coroutiner.StartCoroutineDelegate(SearchForWidget());
    }

    public override void OnUpdate ()
    {
        Time.timeScale = 0f;
    }

    public override void OnEnd ()
    {
        if(pauseGame)
        {
            controller.RemoveUpdate(this);
            Time.timeScale = 1f;
        }
        if(_auxBlocker != null)
        {
            _auxBlocker.Recycle();
            _auxBlocker = null;
        }
        if(blocker != null)
        {
            blocker.Recycle();
        }
        if(notifier != null)
        {
            Destroy(notifier);
        }
        base.OnEnd();
    }
}
