/*
 * Singleton that runs navigation over three GameUIRoot objects found by name in Awake. The main
 * stack of UIType keeps only the top window on the front root. Covered windows move to the back
 * root and return when uncovered, with OnWindowExit and OnWindowEnter fired around those moves. A
 * separate stack handles windows on the help root, and a double press of Escape quits the app.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class UIMainController : MonoBehaviour {

    static UIMainController instance;

    public GameUIRoot uiRootBack;
    public GameUIRoot uiRootFrontMain;
    public GameUIRoot uiRootHelp;

    public Stack<UIType> httpWindowStack;
    public Stack<UIType> windowStack;

    public static UIMainController GetInstance() {
        return instance;
    }

    void Awake() {
        instance = this;
        uiRootBack = GameObject.Find("UIRootBack").GetComponent<GameUIRoot>();
        uiRootFrontMain = GameObject.Find("UIRootFront").GetComponent<GameUIRoot>();
        uiRootHelp = GameObject.Find("UIRootHelp").GetComponent<GameUIRoot>();
        windowStack = new Stack<UIType>();
        httpWindowStack = new Stack<UIType>();
    }

    void Start()
    {
        
    }

    void OnDestroy() {
        instance = null;
    }

    bool _isFirstClick = false;  //  是否已经点击
    float _endTime = 0; //再次点击的截止时间
    float _countDown = 0.5f;    //倒计时
    /// <summary>
    /// Two Escape presses within _countDown seconds quit the app. A press at t=10 sets _endTime to
    /// 10.5, and a second press before then clears PlayFab data and quits 0.1 s later. Reaching
    /// 10.5 without a second press resets the first one.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_isFirstClick == false)
            {
                _endTime = Time.time + _countDown;
                _isFirstClick = true;
            }
            else
            {
                PlayFabManager.instance.ClearPlayFabData();
                StartCoroutine(DelayTimeCallback(0.1f, () =>
                {
                    Application.Quit();

                }));
            }
        }

        if (_isFirstClick == true)
        {
            if (Time.time - _endTime >= 0)
            {
                _isFirstClick = false;
            }
        }
    }

    /// <summary>
    /// Pushing a type already on the stack pops back to it instead of adding a duplicate. Example
    /// with [A], Push(B): A's panel leaves the front root without being disabled and goes to the
    /// back root. A then gets OnWindowExit, and B is pushed and enabled, giving [A, B].
    /// </summary>
    public void Push(UIType type) {       
        if (windowStack.Contains(type)) {
            PopTo(type);
            return;
        }
        if (windowStack.Count > 0) {
            uiRootFrontMain.Pop(false);
            uiRootBack.Push(windowStack.Peek(), false);

            UIWindowManager.GetInstance().GetWindow(windowStack.Peek()).OnWindowExit();
        }
        uiRootFrontMain.Push(type, true);
        windowStack.Push(type);
    }
    
    /// <summary>
    /// Reverses Push: the top panel is removed and disabled. The new top, if any, moves from the
    /// back root to the front without being re-enabled and gets OnWindowEnter. The stack must not
    /// be empty.
    /// </summary>
    public void Pop()
    {
        windowStack.Pop();
        uiRootFrontMain.Pop(true); 
        
        if (windowStack.Count > 0) {
            uiRootBack.Pop(false);
            uiRootFrontMain.Push(windowStack.Peek(), false);
        }
        if(windowStack.Count != 0)
        UIWindowManager.GetInstance().GetWindow(windowStack.Peek()).OnWindowEnter();
    }
    
    /// <summary>
    /// Swaps only the top window on the front root; the back root is untouched, and the stack must
    /// not be empty.
    /// </summary>
    public void Replace(UIType type) {
        uiRootFrontMain.Replace(type);
        windowStack.Pop();
        windowStack.Push(type);
    }

    /// <summary>
    /// Pops until type is on top; an absent type is pushed instead. Push's own Contains check keeps
    /// the two methods from recursing.
    /// </summary>
    public void PopTo(UIType type) {
        if (!windowStack.Contains(type)) {
            Push(type);
            return;
        }
        while (GetCurrentUIType() != type) {
            Pop();
        }
    }

    public void HttpPush(UIType type)
    {
        if (httpWindowStack.Contains(type))
        {
            PopToHttp(type);
            return;
        }
        // Help windows stack directly on the help root with no back-root handoff, so covered ones
        // stay parented there.
        uiRootHelp.Push(type);
        httpWindowStack.Push(type);
    }

   public void HttpPop()
    {
        httpWindowStack.Pop();
        uiRootHelp.Pop();
    }

    public void PopToHttp(UIType type)
    {
        if(!httpWindowStack.Contains(type))
        {
            HttpPush(type);
            return;
        }
        while( GetCurrentHTTPUIType() !=type)
        {
            HttpPop();
        }
    }

    public UIType GetCurrentHTTPUIType()
    {
        if (httpWindowStack.Count > 0)
        {
            return httpWindowStack.Peek();
        }
        return UIType.UnKnown;
    }


    public void Clear() {
        windowStack.Clear();
        uiRootFrontMain.Clear();
        uiRootBack.Clear();
        httpWindowStack.Clear();
        uiRootHelp.Clear();
    }

    public UIType GetCurrentUIType() {
        if (windowStack.Count > 0) {
            return windowStack.Peek();
        }
        return UIType.UnKnown;
    }

    IEnumerator DelayTimeCallback(float time, System.Action callBack)
    {
        yield return new WaitForSeconds(time);
        callBack();
    }
}
