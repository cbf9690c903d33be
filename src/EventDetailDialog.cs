/*
 * A news detail dialog whose extra parameter is an event quest id, used to fill a quest card.
 */
using System;

public class EventDetailDialog : NewsDetailDialog
{
    public QuestCard qc;

    protected override void ProcessAdditionalParam(string param)
    {
        var backend = ApplicationController.Instance.GetBackendService();
        // Convert.ToInt32 throws on non-numeric text.
        var id = Convert.ToInt32(param);
        // The card is set for every quest with that id, so the last match wins; with no match the
        // card keeps its previous data.
        foreach (var quest in backend.GetEventQuests())
        {
            if (quest.id == id)
            {
                qc.SetData(quest);
            }
        }
    }
}
