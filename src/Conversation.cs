/*
 * Stores a conversation as a table of actors and an ordered list of lines, where each line can be
 * localized when it is read.
 */
using UnityEngine;
using System.Collections.Generic;
using FullInspector;

public struct ConversationState
{
	public string actorName;
	[SerializeField]
	private string _message;

	public bool localize;
 
	[NotSerialized]
	public string message
	{
		// When localize is set, _message is treated as a key and passed to Localization.Get on
		// every read; otherwise it is returned unchanged.
		get
		{
			if (localize)
			{
				return Localization.Get(_message);
			}
			
			return _message;
		}
	}
}

public class Conversation : BaseScriptableObject
{
	/// <summary>
	/// Name, portrait
	/// </summary>
	public Dictionary<string, string> actorList;
	/// <summary>
	/// Message of every actionList
	/// </summary>
	public ConversationState[] conversationList;	
}
