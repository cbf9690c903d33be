/*
 * Steps through a Conversation one entry at a time, showing the speaker's portrait and the message
 * text. Each Next call or back-button press advances the index. The dialog exits after the last
 * entry.
 */
using System;
using UnityEngine;

public class ConversationDialog : BaseMenu
{
    public UITexture actor;
    public UILabel message;

    Conversation conversation;
    int index;

    public override void RespondToBackButton()
    {
        Next();
    }

    public override void Enter(System.Action callback = null, params object[] o)
    {
        // o[0] must be a Conversation, and it restarts from its first entry.
        conversation = (Conversation)o[0];
        index = 0;

        UpdateConversation();

        base.Enter(callback);
    }

    void UpdateConversation()
    {
        var state = conversation.conversationList[index];
        bool shouldHide = string.IsNullOrEmpty(state.actorName);

        // An empty actor name clears the portrait; otherwise the name is looked up in actorList
        // and the resulting resource is loaded as a texture.
        actor.mainTexture = shouldHide ? null : ResourceManager.Load<Texture2D>(conversation.actorList[state.actorName]);
        actor.MakePixelPerfect();

        message.text = state.message;
    }

    public void Next()
    {
        index += 1;
        if (index < conversation.conversationList.Length)
        {
            UpdateConversation();
        }
        else
        {
            // Past the last entry the dialog closes instead of updating.
            Exit();
        }
    }
}
