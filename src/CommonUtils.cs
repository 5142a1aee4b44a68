/*
 * Small helpers that switch on or off, or relabel, a child found by a slash path under a
 * RectTransform, or switch on or off a GameObject directly.
 */
using UnityEngine;
using UnityEngine.UI;

public static class CommonUtils
{
    /// <summary>
    /// The child at path below parent, e.g. "Background/Tap".
    /// </summary>
    public static void SetChildActive(RectTransform parent, string path, bool isActive)
    {
        // Transform.Find gives null for a path that does not exist, so a wrong path throws here.
        parent.Find(path).gameObject.SetActive(isActive);
    }

    public static void SetChildText(RectTransform parent, string path, string text)
    {
        parent.Find(path).GetComponent<Text>().text = text;
    }

    public static void Activate(this GameObject go, bool isActive)
    {
        go.SetActive(isActive);
    }
}
