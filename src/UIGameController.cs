/*
 * Shows and hides the MoreGame window under this UI object. Other code reaches it through
 * GetInstance, which returns the last one awakened.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TelneDor.Services.Promotion;

public class UIGameController : MonoBehaviour
{
    private static UIGameController instance = null;

    public UIGameController() { }
    public static UIGameController GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    public void PushMoreGame()
    {
        // An existing panel is reused: it is reactivated and moved to the last sibling so it draws
        // on top.
        if(MoreGamePlane.Insatance != null)
        {
            MoreGamePlane.Insatance.gameObject.SetActive(true);
            MoreGamePlane.Insatance.transform.SetAsLastSibling();
            return;
        }
        UIBaseWindow window = UIWindowManager.GetInstance().GetWindow(UIType.MoreGame);
        window.transform.SetParent(transform);
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.transform.SetAsLastSibling();
        // Zero offsets put the window's edges on its anchors, so it fills the area they span.
        window.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        window.GetComponent<RectTransform>().offsetMin = Vector2.zero;
    }

    public void PopMoreGame()
    {
        // Hiding only deactivates the panel, so PushMoreGame can show it again.
        if (MoreGamePlane.Insatance != null)
        {
            MoreGamePlane.Insatance.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
