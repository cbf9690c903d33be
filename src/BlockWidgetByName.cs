/*
 * Waits for a named UI object to appear and become active, then overlays a labelled blocker that
 * points at it. The step ends when either the widget is clicked or the blocker is destroyed.
 * OnStart runs the SearchForWidget coroutine, and an optional auxiliary blocker is shown while it
 * searches and recycled once the real blocker is up. With pauseGame set, time is frozen and
 * OnUpdate keeps forcing timeScale to zero until OnEnd sets it back to 1.
 */
using UnityEngine;
using System.Collections;

public class BlockWidgetByName : AbstractTutorial {

	public GameObject auxiliaryBlocker;
	public GameObject dynamicBlocker;
	public string widgetName;
	public string label;
	public bool localize;
	public bool pauseGame;
	
	protected GameObject _auxBlocker;
	protected GameObject _blocker;
	protected ObjectNotifier _notifier;
	
	protected virtual void Block(GameObject widget){
		_blocker = UIController.Instance.Show(this.dynamicBlocker, widget, (localize) ? Localization.Get(this.label) : this.label);
		
		ObjectNotifier notifier = _blocker.AddComponent<ObjectNotifier>();
		notifier.onDestroyDelegate = this.OnEnd;
	}
	
	protected virtual void TrackWidget(GameObject widget){
		_notifier = widget.AddComponent<ObjectNotifier>();
		_notifier.onClickDelegate = this.OnEnd;
	}
	
	protected virtual IEnumerator SearchForWidget(){
		if (auxiliaryBlocker != null) {
			_auxBlocker = UIController.Instance.Show(auxiliaryBlocker);
		}
		
		// At least one frame passes before the first lookup, and the lookup then repeats once per
		// frame until the name resolves to an object.
		yield return null;
		
		GameObject widget = NamedObject.GetObject(widgetName);
		while(widget == null){
			yield return null;
			widget = NamedObject.GetObject(widgetName);
		}
		
		// The do-while always yields at least one more frame, even when the widget is already
		// active.
		do {
			yield return null;
		} while(!widget.activeInHierarchy);
		
		if (pauseGame) {
			Time.timeScale = 0;
			controller.RegisterUpdate(this);
		}
		
		Block(widget);
		TrackWidget(widget);
		
		if (_auxBlocker != null) {
			_auxBlocker.Recycle();
			_auxBlocker = null;
		}
	}

	public override void OnStart(){
		Coroutiner.StartCoroutineDelegate(SearchForWidget());
	}
	
	public override void OnUpdate(){
		Time.timeScale = 0;
	}
	
	public override void OnEnd(){
		if (pauseGame) {
			controller.RemoveUpdate(this);
			Time.timeScale = 1;
		}
		
		if (_auxBlocker != null) {
			_auxBlocker.Recycle();
			_auxBlocker = null;
		}
		
		if (_blocker != null) _blocker.Recycle();
		if (_notifier != null) Destroy(_notifier);
		base.OnEnd();
	}
}
