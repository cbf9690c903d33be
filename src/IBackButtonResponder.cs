/*
 * Contract for a GameObject-backed back-button handler with a settable depth.
 */
using UnityEngine;

public interface IBackButtonResponder
{
    GameObject responderObject { get; }

    int depth { get; set; }

    void RespondToBackButton();
}
