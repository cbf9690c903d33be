/*
 * Drives a revive prompt over the current game, which must be a RevivableGame for the casts to
 * succeed. On enable it shows the revive cost and free option, places the dialog and loot panels
 * by whether any items were collected, and registers for back-button handling, which disable
 * undoes. Each frame it refreshes the countdown bar, and button handlers forward revive or skip
 * choices.
 */
using UnityEngine;

public class ReviveDialog : MonoBehaviour, IBackButtonResponder
{

	public UISlider timer;
	public UIButton freeBtn;
	public UIButton hadesBtn;
	public UILabel reqHades;
	
	public UIGrid grid;
	
	public Transform dialog;
	public Transform additionalLoot;
	
	public Transform dialogNormal;
	public Transform dialogWithItem;
	public Transform itemHidden;
	public Transform itemShown;

    // IBackButtonResponder impl -->
    public GameObject responderObject {
        get {
            return this.gameObject;     
        }
    }
    public int depth { get; set; }

    // IBackButtonResponder impl <--

	void OnEnable(){
		// Cost doubles per revive: counter 0 shows 1, counter 10 shows 1,024 with the separator
		// from "#,0".
		reqHades.text= Mathf.Pow(2, ((RevivableGame)GameController.Instance).reviveCounter).ToString("#,0");
		NGUITools.SetActive(freeBtn.gameObject, ((RevivableGame)GameController.Instance).freeReviveAvailable);
		grid.Reposition();
		if(RecordMonitor.record.collectedItems.Count>0){
			// Setting position then parent makes the panel sit on and follow its chosen anchor.
			dialog.position = dialogWithItem.position;
			dialog.parent = dialogWithItem;
			additionalLoot.position = itemShown.position;
			additionalLoot.parent = itemShown;
		}else{
			dialog.position = dialogNormal.position;
			dialog.parent = dialogNormal;
			additionalLoot.position= itemHidden.position;
			additionalLoot.parent = itemHidden;
		}
		UIController.Instance.RegisterResponder(this);
	}
	
	void OnDisable(){
		UIController.Instance.RemoveResponder(this);
	}

    public void RespondToBackButton()
    {
        // nothing to do
    }
	
	void Update () {
		// Fill is reviveTime over reviveMaxTime, e.g. 3 of 10 gives 0.3.
		timer.value = ((RevivableGame)GameController.Instance).reviveTime/((RevivableGame)GameController.Instance).reviveMaxTime;
	}
	
	public void Revive(GameObject sender){
		// Compares the sender against both buttons; any other sender does nothing.
		if(freeBtn.gameObject == sender){
			((RevivableGame)GameController.Instance).UseFreeRevive();
		}else if(hadesBtn.gameObject == sender){
			((RevivableGame)GameController.Instance).UseHadesRevive();
		}
	}
	
	public void Skip(){
		ApplicationController.Instance.EndGame();
	}
}
