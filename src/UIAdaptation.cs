/*
 * Chooses how the CanvasScaler balances width against height from the screen's aspect ratio. It
 * also exposes the canvas size and scale factor through static properties of the enabled instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAdaptation : MonoBehaviour {


    public static UIAdaptation defaultManager = null;

    private void Start()
    {
       
        float currentAspect = (float)Screen.width / Screen.height;
        CanvasScaler scaler = transform.GetComponent<CanvasScaler>();
        // Screens wider than standard_aspect match height (1) and others match width (0); for
        // example, 2400x1080 gives an aspect of about 2.22.
        scaler.matchWidthOrHeight = currentAspect > GameConfig.standard_aspect ? 1 : 0;
    }

    /// <summary>
    /// The static properties read defaultManager, so they throw while no instance is enabled; the
    /// last instance enabled wins.
    /// </summary>
    private void OnEnable()
    {
        defaultManager = this;
    }

    private void OnDisable()
    {
        defaultManager = null;
    }

    public static float Width
    {
        get
        {
            return defaultManager.transform.GetComponent<RectTransform>().sizeDelta.x;
        }
    }

    public static float Height
    {
        get
        {
            return defaultManager.transform.GetComponent<RectTransform>().sizeDelta.y;
        }
    }

    public static float ScaleFactor
    {
        get
        {
            return defaultManager.transform.GetComponent<Canvas>().scaleFactor;
        }
    }
}
