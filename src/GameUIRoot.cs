/*
 * Holds a stack of windows shown under one root object. Push fetches the cached window for a type,
 * parents its panel here as the top child and records it, while Pop and Clear hand panels back
 * through OnExit. UIMainController drives three such roots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameUIRoot : MonoBehaviour {

    Stack<UIBaseWindow> windowStack;

    void Awake() {
        windowStack = new Stack<UIBaseWindow>();
        // Only the root named UIRootBack lifts its nested background canvas to sorting order 99
        // with overrideSorting. This draws it above canvases of lower order in the same sorting
        // layer.
        if (gameObject.name == "UIRootBack")
        {
            Canvas background = GameUtility.FindDeepChild<Canvas>(gameObject, "UIRootBackBackground");
            background.overrideSorting = true;
            background.sortingOrder = 99;            
        }
    }

    public Stack<UIBaseWindow> WindowStack
    {
        get { return windowStack; }
    }

    /// <summary>
    /// Always adjusts the UIRootFront canvas, whichever root calls it. The enum's zero value
    /// switches it to screen-space overlay and every other type to screen-space camera; if that
    /// object is absent, nothing changes.
    /// </summary>
    void SetFrontRenderMode(UIType uiType) {
        GameObject uiRoot = GameObject.Find("UIRootFront");
        if (uiRoot == null)
        {
            return;
        }
        Canvas root = uiRoot.GetComponent<Canvas>();
        switch (uiType)
        {
            case default(UIType):
                root.renderMode = RenderMode.ScreenSpaceOverlay;
                break;
            default:
                root.renderMode = RenderMode.ScreenSpaceCamera;
                break;
        }
    }

    public void Push(UIType type, bool onEnter = true) {
        UIBaseWindow window = UIWindowManager.GetInstance().GetWindow(type);
        windowStack.Push(window);
        window.uiWindowPanel.OnEnter(transform, onEnter);
        SetFrontRenderMode(type);
    }

    /// <summary>
    /// The stack must not be empty, since Peek throws on an empty Stack. Passing onExit false
    /// leaves the panel active.
    /// </summary>
    public void Pop(bool onExit = true) {
        var window = windowStack.Peek();
        windowStack.Pop();
        window.uiWindowPanel.OnExit(onExit);
    }

    public void Replace(UIType type) {
        Pop(true);
        Push(type, true);
    }

    public void Clear() {
        foreach (var window in windowStack) {
            window.uiWindowPanel.OnExit(true);
        }
        windowStack.Clear();
    }
}
