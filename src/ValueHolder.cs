/*
 * Holds one value of each basic type, editable in the Inspector.
 */
using UnityEngine;

public class ValueHolder : MonoBehaviour {
    public int intValue;
    public float floatValue;
    public string stringValue;
    public bool boolValue;
}
