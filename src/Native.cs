/*
 * Drives a loading screen. It loads a scene in the background with activation held back, swaps the
 * loading indicator for a tap prompt once loading is nearly done, and shows the scene when the
 * window is tapped. LoadScene must be started as a coroutine before a tap can do anything. The
 * call-to-action buttons all open the default store link.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class Native : UIBaseWindow {

    public Text title;
    public Text socialContext;
    public RawImage coverSprite;
    public RawImage iconSprite;

    public Text callToAction;

    public string defaultGPUrl = string.Empty;
    public string defaultiOSUrl = string.Empty;

    public Button[] callToActionButton;

	void Start () {
        EventTriggerListener.OnClickAddListener(GetComponent<Button>(), OnTapToContinue, true);
        RegDefaultAction();
	}

    private void RegDefaultAction()
    {
        // Listeners are cleared first, so each button opens only defaultGPUrl.
        foreach(Button btn in callToActionButton)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                Application.OpenURL(defaultGPUrl);
            });
        }
    }


    private AsyncOperation async;

    public static string nativePlacementID = "YOUR_NATIVE_PLACEMENT_ID";

    void OnNativeAdDidLoad()
    {
        Debug.Log("native ad Loaded.");
    }
    

    public void OnGUI()
    {
    }

    public IEnumerator LoadScene(string sceneName)
    {
        async = SceneManager.LoadSceneAsync(sceneName);
        async.allowSceneActivation = false;
        // With allowSceneActivation false, Unity holds the reported progress at 0.9. This wait
        // therefore ends when loading is done but the scene is not yet shown.
        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }
        CommonUtils.SetChildActive(this.GetComponent<RectTransform>(), "Background/Loading", false);
        CommonUtils.SetChildActive(this.GetComponent<RectTransform>(), "Background/Tap", true);
    }

    public void OnTapToContinue()
    {
        // A tap before LoadScene has started, or before it reaches 0.9, is ignored.
        if(async != null && async.progress >= 0.9f)
        {
            async.allowSceneActivation = true;
        }
    }
}
