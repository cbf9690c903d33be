/*
 * Relays five confirmation messages to a target object, by default its parent, through
 * SendMessage. DontRequireReceiver means a target without a handler is ignored silently.
 */
using UnityEngine;
using AdsIxvoNexExtensions;

public class SpriteBehaviorInterface : MonoBehaviour
{
	
	public GameObject target;
	
	void Start()
	{
		// Without an assigned target, the object must have a parent.
		if(!target)
		{
			target = transform.parent.gameObject;
		}
	}
	
	void ConfirmLand()
	{
		target.SendMessage("ConfirmLand", SendMessageOptions.DontRequireReceiver);
	}
	
	void ConfirmAttack()
	{
		target.SendMessage("ConfirmAttack", SendMessageOptions.DontRequireReceiver);
	}
	
	void ConfirmSkill()
	{
		target.SendMessage("ConfirmSkill", SendMessageOptions.DontRequireReceiver);
	}
	
	void ConfirmHurt()
	{
		target.SendMessage("ConfirmHurt", SendMessageOptions.DontRequireReceiver);
	}
	
	void ConfirmDead()
	{
		target.SendMessage("ConfirmDead",  SendMessageOptions.DontRequireReceiver);
	}
}
