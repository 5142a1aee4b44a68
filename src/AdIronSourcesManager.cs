/*
 * Wraps the IronSource ad SDK in one Unity object that survives scene loads and that other code
 * reaches through the static instance. Start sets the user id, initialises the SDK with the app
 * key, then subscribes to interstitial, rewarded video and, if banners are wanted, banner events;
 * that wiring also starts the first banner load and a 30-second interstitial readiness poll.
 * ShowInterstitial and ShowRewardVideo store the caller's callback in a field and run it once,
 * either from the SDK event that ends the show or at once when no ad can be shown. Pause and
 * resume are forwarded to the SDK, and resume also restores the time scale and forces landscape.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class AdIronSourcesManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the object is kept across scene loads, so this reference stays usable after
	/// scene changes.
	/// </summary>
	public static AdIronSourcesManager instance = null;

	string appKey = "YOUR_IRONSOURCE_APP_KEY";

	/// <summary>
	/// Replaced in Start by the advertiser id before being passed to setUserId.
	/// </summary>
	string userId = "playfabId";

	/// <summary>
	/// When false, Start skips the banner event wiring, and with it the first banner load.
	/// </summary>
	bool isNeedBanner = true;

	/// <summary>
	/// Set true only by the banner-loaded event and false by the load-failed event; ShowBanner uses
	/// it to decide whether to display or load.
	/// </summary>
	bool isBannerLoaded = false;

	/// <summary>
	/// Pending interstitial callback; whichever of the show-succeeded, show-failed or closed events
	/// runs first calls it and then clears it.
	/// </summary>
	Action InterstitialCallBack;
	/// <summary>
	/// Pending rewarded-video result: true from the rewarded event, false from a show failure or
	/// when no video is available.
	/// </summary>
	Action<bool> rewardVideoCallBack;

	void Awake(){

		instance = this;
		Screen.fullScreen = true;
		DontDestroyOnLoad(gameObject);
	}
	
	void Start()
	{
        Debug.Log("unity-script: AdIronSourcesManager Start called");

        IronSourceConfig.Instance.setClientSideCallbacks(true);

        string id = IronSource.Agent.getAdvertiserId();
        Debug.Log("unity-script: IronSource.Agent.getAdvertiserId : " + id);

        Debug.Log("unity-script: IronSource.Agent.validateIntegration");
        IronSource.Agent.validateIntegration();

        Debug.Log("unity-script: unity version"+IronSource.unityVersion());
		// The advertiser id becomes the user id, and setUserId is called before init.
		userId = id;
		Debug.Log("unity-script: IronSource.Agent.init");

        // set user id
        IronSource.Agent.setUserId(userId);
        IronSource.Agent.init(appKey);

		// Each Init method adds handlers with += and nothing here removes them, so running one
		// twice would make each event run its handler twice.
		InterstitialEventInit ();

		RewardvideoEventInit ();

		if (isNeedBanner) {
			BannerEventInit ();
		}

	}

	void OnApplicationPause(bool pause)
	{
        Debug.Log("unity-script: AdIronSourcesManager OnApplicationPause");
        // The SDK is told about every pause and resume before the game-side handling below.
        IronSource.Agent.onApplicationPause (pause);

		if (pause) {

			Debug.Log("Game Pause 一切停止");

		} else {

			// Restores normal game speed on resume, whatever time scale was in effect before the
			// pause.
			Time.timeScale = 1;
	
			Debug.Log("Game Enter 一切开始");

			// Started by name, so this string must match the coroutine method name.
			StartCoroutine("WaitToChangeScreenOrientation");
		}
    }

	IEnumerator WaitToChangeScreenOrientation(){
	
		yield return new WaitForSeconds (1f);

		if(Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
			// Sets portrait and yields the assigned value, which Unity treats as a one-frame wait,
			// then switches to landscape left; a screen already in a landscape orientation is left
			// alone.
			yield return Screen.orientation = ScreenOrientation.Portrait;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
	
	}


	#region Implement Method
	/// <summary>
	/// Requests a standard banner at the top and hides it straight away, so a finished load never
	/// puts a banner on screen by itself.
	/// </summary>
	void LoadBanner(){

		Debug.Log("unity-script: LoadBanner");

		IronSourceBannerSize bannerSize = IronSourceBannerSize.BANNER;

		IronSourceBannerPosition bannerPos = IronSourceBannerPosition.TOP;

		IronSource.Agent.loadBanner(bannerSize, bannerPos);	

        IronSource.Agent.hideBanner ();
    }

	/// <summary>
	/// With no banner loaded this only starts a load; the loaded event hides the banner again, so a
	/// later ShowBanner call is needed to display it.
	/// </summary>
	public void ShowBanner(){
		Debug.Log("unity-script: ShowBanner");

		if (isBannerLoaded) {
		
			IronSource.Agent.displayBanner ();

		} else {

			LoadBanner ();
		}

	}

	public void HideBanner(){

		Debug.Log("unity-script: HideBanner");

		IronSource.Agent.hideBanner ();
	}

	public bool IsBannerLoaded(){
		return isBannerLoaded;

	}

	#endregion Implement Method

	#region Banner Event Handler

	void BannerEventInit(){

		//Add Banner Events
		IronSourceEvents.onBannerAdLoadedEvent += delegate {
			isBannerLoaded = true;

            // Keeps the new banner hidden until ShowBanner displays it.
            IronSource.Agent.hideBanner ();

			Debug.Log("unity-script: AdIronSourcesManager onBannerAdLoadedEvent");

		};

		IronSourceEvents.onBannerAdLoadFailedEvent += delegate(IronSourceError errorMessage) {
			isBannerLoaded = false;

			Debug.Log("unity-script: AdIronSourcesManager onBannerAdLoadFailedEvent : "+errorMessage.getDescription());

		};

		IronSourceEvents.onBannerAdClickedEvent += delegate {
			Debug.Log("unity-script: AdIronSourcesManager onBannerAdLoadedEvent");

		};

		IronSourceEvents.onBannerAdScreenPresentedEvent += delegate {
			Debug.Log("unity-script: AdIronSourcesManager onBannerAdLoadedEvent");

		};

		IronSourceEvents.onBannerAdScreenDismissedEvent += delegate {
			Debug.Log("unity-script: AdIronSourcesManager onBannerAdLoadedEvent");

		};

		IronSourceEvents.onBannerAdLeftApplicationEvent += delegate {
			Debug.Log("unity-script: AdIronSourcesManager onBannerAdLoadedEvent");

		};

		// The first load starts only after every banner handler is attached, so its loaded or
		// failed event has a listener.
		LoadBanner();
	}


	#endregion Banner Event Handler



	#region Interstitial Event Handler

	public void LoadInterstitial(){
	
		Debug.Log("unity-script: LoadInterstitial");

        // Skips the request when an interstitial is already ready.
        if (!IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.loadInterstitial();
        }
    }
    void InterstitialEventInit(){

		//Add Interstitial Events
		IronSourceEvents.onInterstitialAdReadyEvent += delegate{
			Debug.Log("unity-script: AdIronSourcesManager onInterstitialAdReadyEvent");
		};
		
		IronSourceEvents.onInterstitialAdLoadFailedEvent += delegate(IronSourceError errorMessage) {
				Debug.Log("unity-script: AdIronSourcesManager onInterstitialAdLoadFailedEvent : "+errorMessage.getDescription());
		};


		IronSourceEvents.onInterstitialAdShowSucceededEvent += delegate {
			// The readiness check requests the next interstitial whenever none is ready.
			IsInterstitialReady ();

			if (InterstitialCallBack != null) {
				InterstitialCallBack ();
				// Cleared after one run so another ending event from the same show does not call
				// it again.
				InterstitialCallBack = null;
			}

			Debug.Log("unity-script: AdIronSourcesManager onInterstitialAdShowSucceededEvent");

		};

		IronSourceEvents.onInterstitialAdShowFailedEvent += delegate(IronSourceError errorMessage) {

			IsInterstitialReady ();

			if (InterstitialCallBack != null) {
				InterstitialCallBack ();
				InterstitialCallBack = null;
			}

			Debug.Log("unity-script: AdIronSourcesManager onInterstitialAdShowFailedEvent : "+errorMessage);
		};

		IronSourceEvents.onInterstitialAdClickedEvent += delegate {
			Debug.Log("unity-script: AdIronSourcesManager onInterstitialAdClickedEvent");
		};

		IronSourceEvents.onInterstitialAdOpenedEvent += delegate {
			Debug.Log("unity-script: AdIronSourcesManager onInterstitialAdOpenedEvent");
		};

		IronSourceEvents.onInterstitialAdClosedEvent += delegate {
			IsInterstitialReady ();

			if (InterstitialCallBack != null) {
				InterstitialCallBack ();
				InterstitialCallBack = null;
			}
			Debug.Log("unity-script: AdIronSourcesManager onInterstitialAdClosedEvent");
		};

        // After 2 seconds and then every 30, CheckInterstitial checks readiness, which loads a new
        // interstitial whenever none is ready.
        InvokeRepeating("CheckInterstitial", 2f, 30f);
    }

    void CheckInterstitial()
    {
		IsInterstitialReady();
    }

	public void ShowInterstitial(Action callBack){

		// A stored IsCostMoney value of 1 turns ads off: the callback runs at once and no load is
		// requested.
		if (PlayerPrefs.GetInt ("IsCostMoney") == 1) {
			callBack ();
			Debug.Log("unity-script: ShowInterstitial  no show ads");
			return;
		}

		Debug.Log("unity-script: ShowInterstitial");

		// The callback is stored for the show events only when an ad is ready; otherwise it runs
		// right away, so the caller never waits on an ad that is not there.
		if (IsInterstitialReady ()) {

			InterstitialCallBack = callBack;
			IronSource.Agent.showInterstitial ();

		} else {

			callBack ();

			Debug.Log("unity-script: ShowInterstitial  Interstitial is not ready");

			LoadInterstitial ();
		}

	}

	/// <summary>
	/// Returns the SDK's readiness and, when it is false, requests a load as a side effect, so any
	/// caller polling this also keeps an interstitial loading.
	/// </summary>
	public bool IsInterstitialReady ()
	{

		if (IronSource.Agent.isInterstitialReady()) {

			return true;

		} else{

			LoadInterstitial ();
			return false;
		}

	}




	#endregion Interstitial Event Handler

	#region Reward Video Event Handler

	public void ShowRewardVideo(Action<bool> callBack){

		// Stored before the availability check; when no video is available the same callback gets
		// false right away.
		rewardVideoCallBack = callBack;

		if (IronSource.Agent.isRewardedVideoAvailable ()) {

			IronSource.Agent.showRewardedVideo ();

		} else {

			rewardVideoCallBack (false);

			Debug.Log("unity-script: ShowRewardVideo IronSource.Agent.isRewardedVideoAvailable - False");
		}
	}

	public bool IsRewardVideoLoaded(){

		return IronSource.Agent.isRewardedVideoAvailable ();
	}
		

	void RewardvideoEventInit(){

		//Add Rewarded Video Events
		IronSourceEvents.onRewardedVideoAdOpenedEvent += delegate{

			Debug.Log("unity-script: AdIronSourcesManager onRewardedVideoAdOpenedEvent");
		
		};

		IronSourceEvents.onRewardedVideoAdClosedEvent += delegate{

			Debug.Log("unity-script: AdIronSourcesManager onRewardedVideoAdClosedEvent");
		};

		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += delegate(bool isChanged){

			Debug.Log("unity-script: AdIronSourcesManager onRewardedVideoAvailabilityChangedEvent isChanged : "+isChanged);

		};	

		IronSourceEvents.onRewardedVideoAdStartedEvent += delegate{

			Debug.Log("unity-script: AdIronSourcesManager onRewardedVideoAdStartedEvent");

		};	

		IronSourceEvents.onRewardedVideoAdEndedEvent += delegate{

			Debug.Log("unity-script: AdIronSourcesManager onRewardedVideoAdEndedEvent");
		};	

		IronSourceEvents.onRewardedVideoAdRewardedEvent += delegate(IronSourcePlacement ironSourcePlacement){



			// The null check and clearing mean the caller receives true at most once per stored
			// callback.
			if (rewardVideoCallBack != null) {
				rewardVideoCallBack (true);
				rewardVideoCallBack = null;
			}


			Debug.Log("unity-script: AdIronSourcesManager onRewardedVideoAdRewardedEvent");
		
		};	

		IronSourceEvents.onRewardedVideoAdShowFailedEvent += delegate(IronSourceError errorMessage){


			// A failed show reports false to the pending callback, then clears it.
			if (rewardVideoCallBack != null) {
				rewardVideoCallBack (false);
				rewardVideoCallBack = null;
			}

			Debug.Log("unity-script: AdIronSourcesManager onRewardedVideoAdShowFailedEvent : "+errorMessage.getDescription());

		};
			
		IronSourceEvents.onRewardedVideoAdClickedEvent += delegate(IronSourcePlacement ironSourcePlacement){
			Debug.Log("unity-script: AdIronSourcesManager onInterstitialAdReadyEvent");

		};			
}


	#endregion Reward Video Event Handler

    #region Offer Wall

    void OfferWallEventInit () {

        IronSourceEvents.onOfferwallClosedEvent += () => {
            Debug.LogError("unity-script : onOfferwallClosedEvent ");
        };

        IronSourceEvents.onOfferwallOpenedEvent += () => {

            Debug.LogError("unity-script : onOfferwallOpenedEvent ");
        };

        IronSourceEvents.onOfferwallShowFailedEvent += (IronSourceError errorMessage) => {
            Debug.LogError("unity-script : onOfferwallShowFailedEvent code  " + errorMessage.getCode() + "   des " + errorMessage.getDescription());
        };

        IronSourceEvents.onOfferwallAdCreditedEvent += (Dictionary<string, object> creditedMessage) => {
            // Reads the "credits" and "totalCredits" keys; a missing key throws
            // KeyNotFoundException and a non-numeric value makes Convert.ToInt32 throw.
            var rewardNum = Convert.ToInt32(creditedMessage["credits"]);
            var totalRewardNum = Convert.ToInt32(creditedMessage["totalCredits"]);

            Debug.LogError("unity-script : onOfferwallAdCreditedEvent  rewardNum : credits " + rewardNum +"  totalRewardNum : totalCredits   "+totalRewardNum);

        };

        IronSourceEvents.onGetOfferwallCreditsFailedEvent += (IronSourceError errorMessage) => {
            Debug.LogError("unity-script : onGetOfferwallCreditsFailedEvent code  " + errorMessage.getCode() + "   des " + errorMessage.getDescription()); 
        };

        IronSourceEvents.onOfferwallAvailableEvent += (bool isAvaulabe) => {
            Debug.LogError("unity-script : onOfferwallAvailableEvent  isAvaulabe   " + isAvaulabe);

        };


    }

    /// <summary>
    /// Shows the offer wall only when the SDK reports it available; otherwise it only logs, with no
    /// load request or callback.
    /// </summary>
    public void ShowOfferWall () {

        if (IronSource.Agent.isOfferwallAvailable ())
        {
            Debug.Log("unity-script ShowOfferWall");
            IronSource.Agent.showOfferwall ();
        }
        else
        {

            Debug.Log("unity-script IronSource.Agent.isOfferwallAvailable - False");
        }
    }

    public bool IsOfferwallAvailable () {

        return IronSource.Agent.isOfferwallAvailable ();
    }

    public void GetOfferwallCredits () {

        IronSource.Agent.getOfferwallCredits ();
    }


    #endregion OfferWall

    // Update is called once per frame
    void Update ()
	{

	}

    
}
