/*
 * Holds one int, float, string and bool value on a GameObject.
 */
using UnityEngine;

public class ValueContainer : MonoBehaviour
{
    public int intValue;
    public float floatValue;
    public string stringValue;
    public bool boolValue;
}
