/*
 * At start, makes this object's 3D and 2D colliders ignore every scene collider found on any
 * listed layer, plus the colliders listed by hand. Colliders created later are not covered,
 * because this runs only once. Only the first Collider and the first Collider2D found on the
 * object are used.
 */
using UnityEngine;

public class IgnoreLayer : MonoBehaviour
{
    public Collider[] colliders;
    public Collider2D[] collider2ds;
    public UnityLayer[] ignoredLayers;

    void Start()
    {
        var rb = GetComponent<Collider>();
        var rb2 = GetComponent<Collider2D>();

        if (rb != null)
        {
            if (ignoredLayers != null && ignoredLayers.Length > 0)
            {
                // Ignore layer
                var cs = Collider.FindObjectsOfType<Collider>();
                if (cs != null)
                {
                    foreach (var c in cs)
                    {
                        foreach (var layer in ignoredLayers)
                        {
                            if (c.gameObject.layer == layer.LayerIndex)
                            {
                                Physics.IgnoreCollision(rb, c, true);
                            }
                        }
                    }
                }
            }

            // Listed colliders are ignored whatever layer they are on, and even when ignoredLayers
            // is empty.
            if (colliders != null)
            {
                foreach (var c in colliders)
                {
                    Physics.IgnoreCollision(rb, c, true);
                }
            }
        }

        if (rb2 != null)
        {
            if (ignoredLayers != null && ignoredLayers.Length > 0)
            {
                // Ignore layer
                var cs = Collider2D.FindObjectsOfType<Collider2D>();
                if (cs != null)
                {
                    foreach (var c in cs)
                    {
                        foreach (var layer in ignoredLayers)
                        {
                            if (c.gameObject.layer == layer.LayerIndex)
                            {
                                Physics2D.IgnoreCollision(rb2, c, true);
                            }
                        }
                    }
                }
            }

            // Ignore collider
            if (collider2ds != null)
            {
                foreach (var c in collider2ds)
                {
                    Physics2D.IgnoreCollision(rb2, c, true);
                }
            }
        }
    }
}
