/*
 * While enabled, it registers with UIController as a back-button responder and removes itself on
 * disable; its response is empty, so a back press routed to it does nothing.
 */
using UnityEngine;

public class ActionBlocker : MonoBehaviour, IBackButtonResponder
{
    public GameObject responderObject
    {
		get { return gameObject; }
    }

    public int depth
    {
    	get; set;
    }

    private void OnEnable()
    {
        UIController.Instance.RegisterResponder(this);
    }

    private void OnDisable()
    {
        UIController.Instance.RemoveResponder(this);
    }

    public void RespondToBackButton()
    {
    }
}
