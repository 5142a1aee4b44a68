/*
 * Shows a short message: on enable it moves under the controller's helper UI root with a reset
 * transform, and ShowTips sets the text and destroys the object after the wait, 2 seconds by
 * default.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Tips : MonoBehaviour
{
    private Text stringContent;

    void Awake()
    {
        stringContent = GameUtility.FindDeepChild<Text>(gameObject, "Text_Content");
    }

    void OnEnable()
    {
        if (UIMainController.GetInstance())
        {
            // SetParent keeps the world position by default, so scale, position and rotation are
            // reset to sit cleanly under the new parent.
            transform.SetParent(UIMainController.GetInstance().uiRootHelp.transform);
            transform.localScale    = Vector3.one;
            transform.localPosition = Vector3.zero;
            transform.rotation      = Quaternion.identity;
        }
    }

    public void ShowTips(string content, float waittingTime = 2f)
    {
        stringContent.text = content;
        GameUtility.GetInstance().DelayTime(waittingTime, () =>
        {
            // Destroys the whole object, so each Tips instance shows only one message.
            Destroy(this.gameObject);
        }, false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
