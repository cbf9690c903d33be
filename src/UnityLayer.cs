/*
 * Serializable wrapper for a layer index that also gives its bit mask, e.g. index 5 gives Mask 32.
 */
using System;
using UnityEngine;

[Serializable]
public class UnityLayer
{ 

    [SerializeField]
    private int _layerIndex;

    public UnityLayer()
    {
    }

    public int LayerIndex
    {
        get { return _layerIndex; }
    }

    public int Mask
    {
        get { return 1 << _layerIndex; }
    }

    public void Set(int _layerIndex)
    {
        // Values outside 1 to 31 are ignored and the old index stays, so index 0 is reachable only
        // as the default.
        if (_layerIndex > 0 && _layerIndex < 32)
        {
            this._layerIndex = _layerIndex;
        }
    }

}
