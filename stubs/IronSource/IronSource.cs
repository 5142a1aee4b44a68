// Stand-in for the ironSource ads SDK: every ad loads and plays through, its events fire on later frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public int getCode()
    {
        return code;
    }

    public string getDescription()
    {
        return description;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}

public class IronSourcePlacement
{
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize();
}

public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}

public class IronSourceConfig
{
    public static readonly IronSourceConfig Instance = new IronSourceConfig();

    public void setClientSideCallbacks(bool status)
    {
    }
}

public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;

    public static event Action onOfferwallClosedEvent;
    public static event Action onOfferwallOpenedEvent;
    public static event Action<IronSourceError> onOfferwallShowFailedEvent;
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
    public static event Action<IronSourceError> onGetOfferwallCreditsFailedEvent;
    public static event Action<bool> onOfferwallAvailableEvent;

    static IronSourceEvents()
    {
        EngineLoop.OnReset += () =>
        {
            onBannerAdLoadedEvent = null;
            onBannerAdLoadFailedEvent = null;
            onBannerAdClickedEvent = null;
            onBannerAdScreenPresentedEvent = null;
            onBannerAdScreenDismissedEvent = null;
            onBannerAdLeftApplicationEvent = null;
            onInterstitialAdReadyEvent = null;
            onInterstitialAdLoadFailedEvent = null;
            onInterstitialAdShowSucceededEvent = null;
            onInterstitialAdShowFailedEvent = null;
            onInterstitialAdClickedEvent = null;
            onInterstitialAdOpenedEvent = null;
            onInterstitialAdClosedEvent = null;
            onRewardedVideoAdOpenedEvent = null;
            onRewardedVideoAdClosedEvent = null;
            onRewardedVideoAvailabilityChangedEvent = null;
            onRewardedVideoAdStartedEvent = null;
            onRewardedVideoAdEndedEvent = null;
            onRewardedVideoAdRewardedEvent = null;
            onRewardedVideoAdShowFailedEvent = null;
            onRewardedVideoAdClickedEvent = null;
            onOfferwallClosedEvent = null;
            onOfferwallOpenedEvent = null;
            onOfferwallShowFailedEvent = null;
            onOfferwallAdCreditedEvent = null;
            onGetOfferwallCreditsFailedEvent = null;
            onOfferwallAvailableEvent = null;
        };
    }

    internal static void Fire(Action e)
    {
        if (e != null)
        {
            e();
        }
    }

    internal static void Fire<T>(Action<T> e, T value)
    {
        if (e != null)
        {
            e(value);
        }
    }

    internal static void BannerLoaded() { Fire(onBannerAdLoadedEvent); }
    internal static void InterstitialReady() { Fire(onInterstitialAdReadyEvent); }
    internal static void InterstitialOpened() { Fire(onInterstitialAdOpenedEvent); }
    internal static void InterstitialShown() { Fire(onInterstitialAdShowSucceededEvent); }
    internal static void InterstitialShowFailed(IronSourceError e) { Fire(onInterstitialAdShowFailedEvent, e); }
    internal static void InterstitialClosed() { Fire(onInterstitialAdClosedEvent); }
    internal static void VideoAvailability(bool available) { Fire(onRewardedVideoAvailabilityChangedEvent, available); }
    internal static void VideoOpened() { Fire(onRewardedVideoAdOpenedEvent); }
    internal static void VideoStarted() { Fire(onRewardedVideoAdStartedEvent); }
    internal static void VideoEnded() { Fire(onRewardedVideoAdEndedEvent); }
    internal static void VideoRewarded() { Fire(onRewardedVideoAdRewardedEvent, new IronSourcePlacement()); }
    internal static void VideoShowFailed(IronSourceError e) { Fire(onRewardedVideoAdShowFailedEvent, e); }
    internal static void VideoClosed() { Fire(onRewardedVideoAdClosedEvent); }
    internal static void OfferwallAvailable(bool available) { Fire(onOfferwallAvailableEvent, available); }
    internal static void OfferwallOpened() { Fire(onOfferwallOpenedEvent); }
    internal static void OfferwallClosed() { Fire(onOfferwallClosedEvent); }
    internal static void OfferwallCredited(Dictionary<string, object> credits) { Fire(onOfferwallAdCreditedEvent, credits); }
}

/// <summary>
/// The SDK's agent. After init a rewarded video and the offerwall are available; a shown ad plays
/// through one event a frame and the next one loads.
/// </summary>
public class IronSource
{
    public static readonly IronSource Agent = new IronSource();

    bool initialized;
    bool interstitialReady;
    bool interstitialLoading;
    bool videoAvailable;
    bool offerwallAvailable;

    static IronSource()
    {
        EngineLoop.OnReset += () =>
        {
            Agent.initialized = false;
            Agent.interstitialReady = false;
            Agent.interstitialLoading = false;
            Agent.videoAvailable = false;
            Agent.offerwallAvailable = false;
            Agent.bannerVisible = false;
        };
    }

    /// <summary>
    /// Whether a banner is on screen, for the log and for tests.
    /// </summary>
    internal bool bannerVisible;

    public static string unityVersion()
    {
        // This is a fixed string here, whereas the SDK reports its Unity plugin version.
        return "stand-in";
    }

    /// <summary>
    /// Runs the steps one frame after another, as the SDK's callbacks arrive.
    /// </summary>
    static void Later(params Action[] steps)
    {
        Later(steps, 0);
    }

    static void Later(Action[] steps, int index)
    {
        if (index < steps.Length)
        {
            EngineLoop.Post(() =>
            {
                steps[index]();
                Later(steps, index + 1);
            });
        }
    }

    public string getAdvertiserId()
    {
        // The id is built from the device's unique identifier, not taken from the platform
        // advertising id that the SDK returns.
        return "ad-" + SystemInfo.deviceUniqueIdentifier.Substring(0, 12);
    }

    public void validateIntegration()
    {
        // This only logs. The SDK's check inspects the integrated ad network adapters and reports
        // on each.
        Debug.Log("ironSource: integration valid");
    }

    public void setUserId(string userId)
    {
    }

    public void init(string appKey)
    {
        initialized = true;
        // Here the rewarded video and the offerwall always become available one frame after init.
        // Nothing is fetched, and no load-failed event is ever fired, for banners either.
        Later(() =>
        {
            videoAvailable = true;
            IronSourceEvents.VideoAvailability(true);
            offerwallAvailable = true;
            IronSourceEvents.OfferwallAvailable(true);
        });
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        // A banner always loads here, one frame after the call, whatever size and position are
        // given.
        Later(IronSourceEvents.BannerLoaded);
    }

    public void displayBanner()
    {
        bannerVisible = true;
        Debug.Log("ironSource: banner shown");
    }

    public void hideBanner()
    {
        bannerVisible = false;
        Debug.Log("ironSource: banner hidden");
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void loadInterstitial()
    {
        if (!initialized || interstitialLoading)
        {
            return;
        }
        interstitialLoading = true;
        Later(() =>
        {
            interstitialLoading = false;
            interstitialReady = true;
            IronSourceEvents.InterstitialReady();
        });
    }

    public void showInterstitial()
    {
        if (!interstitialReady)
        {
            Later(() => IronSourceEvents.InterstitialShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        interstitialReady = false;
        Debug.Log("ironSource: interstitial plays");
        Later(IronSourceEvents.InterstitialOpened, IronSourceEvents.InterstitialShown, IronSourceEvents.InterstitialClosed);
    }

    public bool isRewardedVideoAvailable()
    {
        return videoAvailable;
    }

    /// <summary>
    /// Plays through to the rewarded event and closes; the next video is available after that.
    /// </summary>
    public void showRewardedVideo()
    {
        if (!videoAvailable)
        {
            Later(() => IronSourceEvents.VideoShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        videoAvailable = false;
        Debug.Log("ironSource: rewarded video plays");
        // Every shown video here plays through to the rewarded event. Each step fires one frame
        // apart in this fixed order, so the reward arrives on the fifth frame and availability
        // returns on the seventh, whereas the SDK's timing follows the actual ad.
        Later(() => IronSourceEvents.VideoAvailability(false), IronSourceEvents.VideoOpened, IronSourceEvents.VideoStarted,
            IronSourceEvents.VideoEnded, IronSourceEvents.VideoRewarded, IronSourceEvents.VideoClosed, () =>
            {
                videoAvailable = true;
                IronSourceEvents.VideoAvailability(true);
            });
    }

    public bool isOfferwallAvailable()
    {
        return offerwallAvailable;
    }

    public void showOfferwall()
    {
        Later(IronSourceEvents.OfferwallOpened, IronSourceEvents.OfferwallClosed);
    }

    public void getOfferwallCredits()
    {
        // Credits are always 0 here.
        Later(() => IronSourceEvents.OfferwallCredited(new Dictionary<string, object> { { "credits", 0 }, { "totalCredits", 0 } }));
    }
}
