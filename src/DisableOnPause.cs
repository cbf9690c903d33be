/*
 * Hides a target object while the game is paused and shows it again on resume. If no
 * GameController exists at Start, registration is retried on the application's start-game event.
 * Once it succeeds, that retry is unsubscribed. The target defaults to this object.
 */
using UnityEngine;

public class DisableOnPause : MonoBehaviour
{
    public GameObject target;

    void Start()
    {
        if (target == null)
        {
            target = gameObject;
        }

        Register();
    }

    void Register()
    {
        // On success, the pending start-game retry is removed so registration happens only once.
        if (GameController.Instance != null)
        {
            ApplicationController.Instance.onStartGame -= Register;

            GameController.Instance.onGamePause += DisableTarget;
            GameController.Instance.onGameResume += EnableTarget;

            // Matches the current state right away; any state other than Pause or Run leaves the
            // target as it is.
            switch (GameController.Instance.state)
            {
                case GameController.GameState.Pause:
                    DisableTarget();
                    break;

                case GameController.GameState.Run:
                    EnableTarget();
                    break;
            }
        }
        else
        {
            ApplicationController.Instance.onStartGame += Register;
        }
    }

    void OnDestroy()
    {
        // GameController.Instance may be missing at destroy time; a pending retry is removed as well.
        ApplicationController.Instance.onStartGame -= Register;

        if (GameController.Instance != null)
        {
            GameController.Instance.onGamePause -= DisableTarget;
            GameController.Instance.onGameResume -= EnableTarget;
        }
    }

    void EnableTarget()
    {
        NGUITools.SetActive(target, true);
    }

    void DisableTarget()
    {
        NGUITools.SetActive(target, false);
    }
}
