/*
 * Loads one Audience Network native ad at a time and shows it in this object's UI. CheckIsLoadAD
 * starts LoadAd only when PlayFabManager allows native ads and no ad is held. A successful load
 * triggers the On_FacebookNative_Ads_Loaded event, after which Register binds the ad to the media,
 * icon and button views and fills in the texts. Dispose moves targetCamera behind other cameras
 * and releases the ad, and Register brings the camera forward again, so the camera depth follows
 * whether an ad is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;

/// <summary>
/// https://developers.facebook.com/docs/audience-network/setting-up/platform-setup/native-ads
/// </summary>
[RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
public class FacebookNativeAds : MonoBehaviour
{
    public NativeAd nativeAd;

    [Header("Text:")]
    public Text advertiserName;
    public Text socialContext;
    public Text body;
    public Text sponsored;

    [Header("Image:")]
    public GameObject mediaView;
    public GameObject iconView;

    [Header("Buttons:")]
    public Button callToActionButton;

    [Header("Ad Choices:")]
    public AdChoices adChoices;

    public Camera targetCamera;

    private int lastTime = 0;
    private bool isDispose;

    public static FacebookNativeAds instance = null;

    private void Awake()
    {
        // Each Awake overwrites the static instance, so it points at the last one created.
        instance = this;
    }
    private void OnDestroy()
    {
        Dispose(true);
        Debug.Log("NativeAd was destroyed!");
    }

    public void LoadAd()
    {
        if (nativeAd != null)
        {
            // The previous ad is released before being replaced, so only one ad is registered to
            // this object.
            nativeAd.Dispose();
        }

        nativeAd = new NativeAd("YOUR_PLACEMENT_ID");

        nativeAd.RegisterGameObject(gameObject);
        nativeAd.NativeAdDidLoad = delegate ()
        {
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_FacebookNative_Ads_Loaded");
            Log("NativeAdDidLoad");
        };

        nativeAd.NativeAdDidDownloadMedia = delegate()
        {
            Log("Native ad media downloaded");
        };

        nativeAd.NativeAdDidFailWithError = delegate(string error)
        {
            Log("Native ad failed to load with error: " + error);
            // The failed ad is released, so a later CheckIsLoadAD loads a new one.
            Dispose(true);
        };

        nativeAd.NativeAdWillLogImpression = delegate()
        {
            Log("Native ad logged impression.");
        };

        nativeAd.NativeAdDidClick = delegate()
        {
            Log("Native ad clicked.");
        };

        nativeAd.LoadAd();
        Log("Native ad loading...");
    }

    public void Dispose(bool isForce = false)
    {
        targetCamera.depth = -10;

        // Without isForce, an ad that is not valid is kept, and while it is held CheckIsLoadAD
        // does not load another.
        if(nativeAd != null && (nativeAd.IsValid() || isForce))
        {
            nativeAd.Dispose();
            nativeAd = null;
        }
    }

    /// <summary>
    /// Needs a loaded ad: nativeAd must not be null here.
    /// </summary>
    public void Register() {
        targetCamera.depth = 11;
        nativeAd.RegisterGameObjectsForInteraction(
			mediaView.transform as RectTransform,
			callToActionButton.transform as RectTransform,
			iconView.transform as RectTransform,
        targetCamera);
        adChoices.SetAd(nativeAd);
        // Update the Text UI elements with ad data
        advertiserName.text = nativeAd.AdvertiserName;
        socialContext.text = nativeAd.SocialContext;
        sponsored.text = nativeAd.SponsoredTranslation;
        callToActionButton.GetComponentInChildren<Text>().text = nativeAd.CallToAction;
    }

    private void Log(string s)
    {
        Debug.Log("Native ad    " + s);
    }

    public bool IsLoaded()
    {
        // Always reports false, so FacebookNativeManager.IsLoaded is false too.
        return false;
    }

    public void CheckIsLoadAD()
    {
        if(PlayFabManager.instance.isCanLoadNativeAds && nativeAd == null)
        {
            LoadAd();
        }
    }
}
