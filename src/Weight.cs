/*
 * Holds an integer weight, 1 by default, that can be set per object in the inspector.
 */
using UnityEngine;

public class Weight : MonoBehaviour {
    [Tooltip("权重值")]
    public int _Weight = 1;
}
