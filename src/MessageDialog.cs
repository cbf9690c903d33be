/*
 * Dialog that takes its title and body text from the first two Enter arguments, then runs the base
 * entry.
 */
using System;
using UnityEngine;

public class MessageDialog : BaseMenu
{
	public UILabel	title;
	public UILabel	message;
	
	public override void Enter(Action callback = null, params object[] o) {
		title.text = (string)o[0];
		message.text= (string)o[1];
		
		Enter(callback);
	}	
}
