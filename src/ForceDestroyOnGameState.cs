/*
 * Recycles its own GameObject whenever there is no GameController, or when the controller's state
 * is equal or not equal to state, as equality chooses. The check runs in Awake and again every
 * frame.
 */
using FullInspector;
using UnityEngine;

public class ForceDestroyOnGameState : MonoBehaviour {
    public enum Equality {
        Equals, NotEquals
    }
    public GameController.GameState state;
    public Equality equality;

    void Awake() {
        CheckState();
    }

    void Update() {
        CheckState();
    }

    void CheckState() {
        // The absence of a GameController recycles the object regardless of state and equality.
        if(GameController.Instance == null) {
            gameObject.Recycle();
            return;
        }

        switch(equality) {
            case Equality.Equals:
                if(GameController.Instance.state == state) {
                    gameObject.Recycle();
                }
                break;
            case Equality.NotEquals:
                if(GameController.Instance.state != state) {
                    gameObject.Recycle();
                }
                break;
        }
    }
}
