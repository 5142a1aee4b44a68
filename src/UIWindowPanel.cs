/*
 * Wraps one window as a movable panel. OnEnter reparents it under a root as the top sibling and
 * can activate it; OnExit moves it back and can deactivate it. Each of these calls the window's
 * enable or disable hook.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowPanel : MonoBehaviour
{
    public UIBaseWindow uiwindow;

    Image bgImage;

    private void Awake()
    {
        // The Image is taken from this same object, so ShowBg and HideBg activate or deactivate
        // the whole panel.
        bgImage = GetComponent<Image>();
    }

    public void Init(UIBaseWindow uiwindow)
    {
        this.uiwindow = uiwindow;
    }

    public void ShowBg()
    {
        bgImage.gameObject.SetActive(true);
    }

    public void HideBg()
    {
        bgImage.gameObject.SetActive(false);
    }

    public void OnEnter(Transform tf, bool onEnter)
    {
        transform.SetParent(tf, false);
        // After reparenting, childCount - 1 is this panel's index as the last child, so it draws
        // above its siblings.
        transform.SetSiblingIndex(tf.childCount - 1);
        if (onEnter)
        {
            gameObject.SetActive(true);
            uiwindow.OnWindowEnable();
        }
    }

    public void OnExit(bool onExit)
    {
        transform.SetSiblingIndex(1);
        if (onExit)
        {
            gameObject.SetActive(false);
            uiwindow.OnWindwoDisable();
        }
    }
}
