/*
 * Component holding an order number and a related RectTransform for a button.
 */
using UnityEngine;

public class ButtonIndex : MonoBehaviour
{
    public int order;
    public RectTransform relateZone;
}
