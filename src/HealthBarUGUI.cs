/*
 * Each frame fills the image to the target's current-to-max health ratio, and sizes the bar to the
 * behavior's scale times scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarUGUI : MonoBehaviour
{
    public DefaultBehavior behavior;
    public Image img;
    public float scale = 0.01f;
    private Transform cachedTransform;

    private void Start()
    {
        if (img == null)
            img = GetComponent<Image>();

        cachedTransform = transform;
    }

    private void Update()
    {
        img.fillAmount = behavior.target.CurrentHealth / behavior.target.MaxHealth;
        cachedTransform.localScale = behavior.cachedTransform.localScale * scale;
    }
}
