using UnityEngine;

/// <summary>
/// Marks GameMenuPlane's map panel, which it slides in and out.
/// </summary>
public class Levels : MonoBehaviour
{
}
