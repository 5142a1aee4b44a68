/*
 * Shows the in-game native ad at the display anchor's position while this screen is enabled, and
 * hides it when the screen is disabled.
 */
using UnityEngine;

public class UIPause : MonoBehaviour
{
    public RectTransform rt_NativeAd;
    public RectTransform rt_NativeDisplay;
    protected Vector3 nativeOriginPoint;

    public void OnEnable()
    {
        NativeADInGame.ShowNative(rt_NativeDisplay.anchoredPosition3D);
    }

    public void OnDisable()
    {
        NativeADInGame.Hide();
    }
}
