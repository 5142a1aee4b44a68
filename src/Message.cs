/*
 * Keeps one shared popup host that survives scene loads and spawns short text messages under
 * itself. Each message is placed at the host's centre at normal scale, then faded out and
 * destroyed after a delay. The static PopupMessage goes through the shared instance, so one host
 * must have woken before it is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour
{
    public GameObject popupMessage;
    private static Message _instance;

    public static Message Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        // The first instance to wake becomes the shared one and is kept across scene loads. Any
        // later copy destroys itself, so only one host remains.
        if (Instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void PopMessage(string msg, float destory = 2f)
    {
        if (popupMessage != null)
        {
            GameObject popup = Instantiate(popupMessage);
            popup.transform.SetParent(transform);
            popup.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            popup.GetComponent<RectTransform>().localScale = Vector3.one;

            CommonUtils.SetChildText(popup.GetComponent<RectTransform>(), "Text", msg);
            // A delay of zero or less leaves the popup on screen, with no fade and no removal.
            if (destory > 0)
            {
                LeanTween.alpha(popup, 0f, destory).setDestroyOnComplete(true);
            }
        }
    }

    public static void PopupMessage(string msg, float destory = 2f)
    {
        // Instance is null until a host has run Awake, and calling this before then throws.
        Instance.PopMessage(msg, destory);
    }
}
