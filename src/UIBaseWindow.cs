/*
 * Base for window scripts: it stores the window's type and the panel set by InitUI. Its empty
 * hooks are called by panels on activation and by UIMainController when a window is covered or
 * uncovered.
 */
using UnityEngine;

public abstract class UIBaseWindow : MonoBehaviour{

    protected UIType selfUIType;

    public UIType UIType
    {
        get
        {
            return selfUIType;
        }
    }

    public UIWindowPanel uiWindowPanel;

    public void InitUI(UIType uiType, UIWindowPanel uiWindow)
    {
        selfUIType = uiType;
        uiWindowPanel = uiWindow;
    }

    public virtual void OnWindowEnable()
    {

    }

    public virtual void OnWindwoDisable()
    {

    }

    public virtual void OnWindowEnter()
    {

    }

    public virtual void OnWindowExit()
    {

    }
}
