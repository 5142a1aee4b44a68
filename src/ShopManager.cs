using UnityEngine;

/// <summary>
/// Marks GameMenuPlane's shop panel, which it slides in and out.
/// </summary>
public class ShopManager : MonoBehaviour
{
}
