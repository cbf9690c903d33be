/*
 * Lets other code move this object to another physics layer, by index or by name, and later
 * restore the layer it had at Awake.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class LayerSwitcher : MonoBehaviour
{
    public int baseLayer { get; private set; }

    private void Awake()
    {
        baseLayer = gameObject.layer;
    }

    public void SwitchLayer(int layer)
    {
        this.gameObject.layer = layer;
    }

    public void SwitchLayer(string layerName)
    {
        // NameToLayer returns -1 for an unknown name, and that value is passed on unchanged.
        SwitchLayer(LayerMask.NameToLayer(layerName));
    }

    public void ResetLayer()
    {
        this.gameObject.layer = baseLayer;
    }
}
