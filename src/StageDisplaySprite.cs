/*
 * Registers its SpriteRenderer with StageDisplayManager as an unlit or ambient tint target on
 * Start and unregisters it on destroy, falling back to the GameObject's own renderer when none is
 * assigned.
 */
using UnityEngine;

public class StageDisplaySprite : MonoBehaviour {
    public enum DecorType  {
        Unlit, Ambient
    }

    public SpriteRenderer sprite;
    public DecorType type;

    /// <summary>
    /// Relies on StageDisplayManager.Instance being set and its lists created in Awake before this
    /// Start runs.
    /// </summary>
    void Start() {
        if (sprite == null) sprite = GetComponent<SpriteRenderer>();

        switch(type) {
            case DecorType.Unlit:
                StageDisplayManager.Instance.RegisterUnlit(sprite);
                break;
            case DecorType.Ambient:
                StageDisplayManager.Instance.RegisterAmbient(sprite);
                break;
        }
    }

    void OnDestroy() {
        switch (type) {
            case DecorType.Unlit:
                StageDisplayManager.Instance.RemoveUnlit(sprite);
                break;
            case DecorType.Ambient:
                StageDisplayManager.Instance.RemoveAmbient(sprite);
                break;
        }
    }
}
