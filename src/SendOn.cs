/*
 * Sends message to target at the chosen Awake, Start or OnDestroy moment, and to its children too
 * when includeChildren is set. A missing target is skipped, and DontRequireReceiver keeps an
 * unhandled message from raising an error.
 */
using UnityEngine;

[AddComponentMenu("Common/Send On")]
public class SendOn : MonoBehaviour
{
	public enum Trigger
	{
		OnAwake,
		OnStart,
		OnDestroy
	}
	
	public Trigger trigger;
	public GameObject target;
	public string message;
	public bool includeChildren = false;

	void Awake ()
	{
		if (trigger == Trigger.OnAwake)
		{
			Send();
		}
	}

	void Start ()
	{
		if (trigger == Trigger.OnStart)
		{
			Send();
		}
	}

	void OnDestroy ()
	{
		if (trigger == Trigger.OnDestroy)
		{
			Send();
		}
	}

	void Send()
	{
		if (target == null)
		{
			return;
		}
		
		if (includeChildren)
		{
			target.BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
