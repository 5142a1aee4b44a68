// Stand-in for Audience Network's native ads: an ad loads on a later frame with empty texts.
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();

    public delegate void FBNativeAdBridgeErrorCallback(string error);

    public class NativeAd
    {
        bool loaded;
        bool disposed;

        public NativeAd(string placementId)
        {
        }

        public FBNativeAdBridgeCallback NativeAdDidLoad { get; set; }
        public FBNativeAdBridgeCallback NativeAdDidDownloadMedia { get; set; }
        public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError { get; set; }
        public FBNativeAdBridgeCallback NativeAdWillLogImpression { get; set; }
        public FBNativeAdBridgeCallback NativeAdDidClick { get; set; }

        public string AdvertiserName
        {
            // This is always empty here, whereas the SDK gives the loaded ad's advertiser name.
            get { return string.Empty; }
        }

        public string SocialContext
        {
            get { return string.Empty; }
        }

        public string SponsoredTranslation
        {
            get { return string.Empty; }
        }

        public string CallToAction
        {
            get { return string.Empty; }
        }

        public void RegisterGameObject(GameObject go)
        {
        }

        public void LoadAd()
        {
            // The load never fails here, so NativeAdDidFailWithError is never called.
            EngineLoop.Post(() =>
            {
                if (disposed)
                {
                    return;
                }
                loaded = true;
                if (NativeAdDidLoad != null)
                {
                    NativeAdDidLoad();
                }
            });
        }

        public bool IsValid()
        {
            return loaded && !disposed;
        }

        public void RegisterGameObjectsForInteraction(RectTransform mediaView, RectTransform callToActionButton, RectTransform iconView, Camera camera)
        {
        }

        public void Dispose()
        {
            disposed = true;
        }
    }

    public class AdChoices : MonoBehaviour
    {
        public void SetAd(NativeAd nativeAd)
        {
        }
    }
}
