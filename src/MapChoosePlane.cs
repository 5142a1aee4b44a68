/*
 * Drives the main menu screen: it wires the bottom-bar buttons to pushes on the UI stack, opens
 * and closes a child MapLevelPlane that lists levels for the chosen map, and keeps a blur backdrop
 * and back button in step with that plane. Map choices arrive as ON_CHOOSE_MAP_EVENT broadcasts,
 * which open the level plane and record the map index that the play button later checks for
 * locking. OnEnable registers the event listeners and OnDisable removes them, so the two must stay
 * paired. On enable it also reopens the level plane after a finished or retried level, and
 * schedules interstitial and promotion popups through short coroutine delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapChoosePlane : UIBaseWindow, EventListener
{
    /// <summary>
    /// Set in Awake, so it points at the last instance to wake.
    /// </summary>
    public static MapChoosePlane Instance = null;
    [HideInInspector]
    public Button _backBtn, _mapBtn, _playBtn, _shopBtn, _rankBtn, _settingBtn, _videoRewardBtn;
    private Button _rateBtn;
    public Button _lobbyBtn;

    /// <summary>
    /// Blur backdrop found by child name in Awake; it is shown while any panel covers the menu.
    /// </summary>
    private Image _blurryImg = null;

    public GridLayoutGroup bottomGrid;
    public Transform _topPlane, _bottomPlane;
    public Image _selfHeadImg;
    public Text _selfNameTxt;
    public Button _selfInfoBtn;
    public Image _countryBg;

    /// <summary>
    /// Guards the one-time bottom-bar resize in Update.
    /// </summary>
    private bool isInitWidth = false;
    public AdHighlyRecommented adHighlyRecommentedPlane;

    private MapLevelPlane _mapLevelScr = null;
    public MapLevelPlane MapLevelScr { get { return _mapLevelScr; } }

    /// <summary>
    /// Map index the play button checks for locking; it starts at 1 and is replaced on every
    /// ON_CHOOSE_MAP_EVENT.
    /// </summary>
    private int _currentMapIndex = 1;
    /// <summary>
    /// Children are resolved by name before anything uses them. The level plane, back button, blur
    /// and reward button are hidden so the screen opens on the bare menu, and then every button
    /// click is hooked.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        _rateBtn = GameUtility.FindDeepChild<Button>(this.gameObject, "ButtonRate");
        _blurryImg = GameUtility.FindDeepChild<Image>(this.gameObject, "Image_LevelBG");
        _videoRewardBtn.gameObject.SetActive(false);
        _blurryImg.gameObject.SetActive(false);

        _mapLevelScr = GameUtility.FindDeepChild<MapLevelPlane>(this.gameObject, "MapLevelChoose");
        _mapLevelScr.gameObject.SetActive(false);


        _backBtn.gameObject.SetActive(false);

        EventTriggerListener.OnClickAddListener(_backBtn, OnClickBcakBtn, true);
        EventTriggerListener.OnClickAddListener(_playBtn, OnClickPlayGameBtn, true);
        EventTriggerListener.OnClickAddListener(_mapBtn, OnClickMapBtn, true);
        EventTriggerListener.OnClickAddListener(_shopBtn, OnClickShopBtn, true);
        EventTriggerListener.OnClickAddListener(_rankBtn, OnClickRankBtn, true);
        EventTriggerListener.OnClickAddListener(_lobbyBtn, OnClickLobbyBtn, true);
        EventTriggerListener.OnClickAddListener(_settingBtn, OnClickSettingBtn, true);
        EventTriggerListener.OnClickAddListener(_videoRewardBtn, OnClickWatchVideoBtn, true);
        EventTriggerListener.OnClickAddListener(_rateBtn, onClickRateBtn, true);

        EventTriggerListener.OnClickAddListener(_selfInfoBtn, OnClickSelfInfoBtn, true);
    }

    /// <summary>
    /// Waits until a screen width has been measured elsewhere, then splits it across five
    /// bottom-bar cells once; for example, a width of 1920 gives cells 384 wide. The width is also
    /// stored in GameConfig so that later openings of the map plane can read it.
    /// </summary>
    void Update()
    {
        if (LoadingOnces.Instance.screenWidth != 0 && isInitWidth == false)
        {
            isInitWidth = true;
            bottomGrid.cellSize = new Vector2(LoadingOnces.Instance.screenWidth / 5, bottomGrid.cellSize.y);
            GameConfig.realScreenWidth = LoadingOnces.Instance.screenWidth;
        }

        // Escape, which is also the Android back key, opens settings unless the loading screen is
        // the current window.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (UIMainController.GetInstance().GetCurrentUIType() != UIType.Loading)
            {
                OnClickSettingBtn();
            }
        }
    }

    /// <summary>
    /// AdsCheck starts its own two-second polling loop here. InitSelfInfo fills the profile strip
    /// now and runs again on every On_OnSelfInfoChanged event.
    /// </summary>
    private void Start()
    {
        AdsCheck();
        InitSelfInfo();
    }

    void OnEnable()
    {
        // Play hides the bottom bar before loading a scene; it is shown again shortly after each
        // enable.
        StartCoroutine(DelayTimeCallback(0.01f, () =>
        {
            _bottomPlane.gameObject.SetActive(true);
        }));
        // Music is started by method name through Invoke, so renaming PlayMusic would stop it
        // without any compile error.
        Invoke("PlayMusic", 0.5f);
        RegisterEvent();
        // Returning from a level with next or retry pending opens the level plane directly;
        // MapLevelPlane.OnChooseMap reads and clears those flags.
        if (LoadingOnces.Instance.isToNextLevel == true || LoadingOnces.Instance.isRetryCurrentLevel == true)
        {
            ShowMapChoosePlane();
        }

        // The first-launch promotion is shown now only when no post-level interstitial is queued;
        // otherwise it waits until that ad closes.
        if (LoadingOnces.Instance.isFirstAppShowHighRecommented == true && LoadingOnces.Instance.isShowAdsFromSettlement == false)
        {
            ShowHighRecommentedOnEnable();
        }

        // After 0.1 s a pending post-level interstitial is shown once, with its flag cleared first
        // so a later enable doesn't repeat it. When the ad closes, the first-launch promotion gets
        // its turn, or else the regular promotion check runs if the promotion data has downloaded.
        StartCoroutine(DelayTimeCallback(0.1f, () =>
        {
            if (LoadingOnces.Instance.isShowAdsFromSettlement)
            {
                LoadingOnces.Instance.isShowAdsFromSettlement = false;
                AdIronSourcesManager.instance.ShowInterstitial(() =>
                {
                    if (LoadingOnces.Instance.isFirstAppShowHighRecommented == true)
                    {
                        ShowHighRecommentedOnEnable();
                    }
                    else if (adHighlyRecommentedPlane != null && PlayFabManager.instance.isHighlyRecommentedDataAlreadyDownload == true)
                    {
                        adHighlyRecommentedPlane.CheckIsShowAdHighlyRecommented(false);
                    }
                });
            }
        }));

        SetFacebookNativeAds();
    }

    private void CheckIsLoadAds()
    {
        FacebookNativeManager.instance._facebookNativeAds.CheckIsLoadAD();
    }
    void OnDisable()
    {
        UnRegisterEvent();
    }

    /// <summary>
    /// Shows the promotion popup only when all four hold: the launch flag is set, the data has
    /// downloaded, the promotion list is non-empty, and the top window isn't loading. Because it
    /// also handles On_HighlyRecommentedData_DownLoad, a download that finishes after enable still
    /// triggers it. The flag is cleared before the 0.01 s delay, so repeated calls in that window
    /// queue only one popup.
    /// </summary>
    private void ShowHighRecommentedOnEnable()
    {
        if (LoadingOnces.Instance.isFirstAppShowHighRecommented == true && PlayFabManager.instance.isHighlyRecommentedDataAlreadyDownload == true && PromotionGameManager.instance.HighlyPromotionGameInfoList.Count > 0 &&
            UIMainController.GetInstance().GetCurrentUIType() != UIType.Loading)
        {
            LoadingOnces.Instance.isFirstAppShowHighRecommented = false;
            StartCoroutine(DelayTimeCallback(0.01f, () =>
            {
                if (adHighlyRecommentedPlane != null)
                {
                    adHighlyRecommentedPlane.CheckIsShowAdHighlyRecommented(true);
                }
            }));
        }
    }

    public void ResetFacebookNativeAds()
    {
        Debug.Log("Reset    Facebook    NativeAds");
        FacebookNativeManager.instance.RestFacebookNative();
    }

    public void SetFacebookNativeAds()
    {

    }

    public override void OnWindowEnter()
    {
        AudioManager.instance.PlayBackGroundMusic(MusicType.Music_MainInterface, true);
    }

    /// <summary>
    /// The flag image is shown only for a country code found in the resource list; any other code
    /// hides the image.
    /// </summary>
    void InitSelfInfo()
    {
        _selfHeadImg.sprite = ResourceManager.GetInstance().GetHeadSprite(PlayFabManager.instance.GetHeadIconIndex(false));
        _selfNameTxt.text = PlayFabManager.instance.GetSelfDisPlayName();
        string countryFlagIconName = ArchiveData.GetInstance().GetSelfCountryCode();
        if (ResourceManager.GetInstance().GetCountryCodeList().Contains(countryFlagIconName) == true)
        {
            _countryBg.enabled = true;
            _countryBg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(countryFlagIconName);
        }
        else
        {
            _countryBg.enabled = false;
        }
    }

    /// <summary>
    /// Acts only while the level plane is open, closing it together with its blur and the back
    /// button that is visible only in that state.
    /// </summary>
    void OnClickBcakBtn()
    {
        if (_mapLevelScr.gameObject.activeSelf == true)
        {
            _mapLevelScr.gameObject.SetActive(false);
            _blurryImg.gameObject.SetActive(false);
            _backBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shop, rank and lobby all close the level plane and clear the UI stack before pushing their
    /// window. Lobby pushes nothing and drops the blur, which leaves the bare menu.
    /// </summary>
    public void OnClickShopBtn()
    {
        ChangeBlurryImgState(true);
        HideMapChoosePlane();
        UIMainController.GetInstance().Clear();
        UIMainController.GetInstance().Push(UIType.ShopPlane);
    }

    void OnClickRankBtn()
    {
        ChangeBlurryImgState(true);
        HideMapChoosePlane();
        UIMainController.GetInstance().Clear();
        UIMainController.GetInstance().Push(UIType.LeaderBoard);
        // The LeaderBoard window is fetched after the push and told to refresh its head-shot
        // choice.
        UIWindowManager.GetInstance().GetWindow(UIType.LeaderBoard).GetComponent<LeaderBoard>().OnEnableChooseHeadShot();
    }

    void OnClickLobbyBtn()
    {
        ChangeBlurryImgState(false);
        HideMapChoosePlane();
        UIMainController.GetInstance().Clear();
    }

    /// <summary>
    /// Works in two stages: the first press opens the level plane, and a press while it is open
    /// loads the game scene. If the map recorded by the last ON_CHOOSE_MAP_EVENT is locked, the
    /// second press does nothing. Top and bottom bars are hidden before the loading window is
    /// pushed, and LoadScene runs as a coroutine on this object.
    /// </summary>
    void OnClickPlayGameBtn()
    {
        if (_mapLevelScr.gameObject.activeSelf == true)
        {
            if (GameConst.GetInstance().CheckIsLocked(_currentMapIndex))
            {
                return;
            }
            else
            {
                _topPlane.gameObject.SetActive(false);
                _bottomPlane.gameObject.SetActive(false);
                UIMainController.GetInstance().Push(UIType.Loading);
                StartCoroutine(UIWindowManager.GetInstance().GetWindow(UIType.Loading).GetComponent<LoadingGame>().LoadScene(GameConst.GetInstance().GetSceneName()));
            }
        }
        else
        {
            ShowMapChoosePlane();
        }
    }

    void OnClickMapBtn()
    {
        ShowMapChoosePlane();
    }

    /// <summary>
    /// Clears the UI stack even when the plane is already open. screenWidth is handed to
    /// MapLevelPlane before activation because that plane's OnEnable lays itself out from this
    /// value.
    /// </summary>
    void ShowMapChoosePlane()
    {
        if (UIMainController.GetInstance() != null)
        {
            UIMainController.GetInstance().Clear();
        }
        if (_mapLevelScr.gameObject.activeSelf == true)
        {
            return;
        }
        _mapLevelScr.screenWidth = GameConfig.realScreenWidth;
        _mapLevelScr.gameObject.SetActive(true);
        _backBtn.gameObject.SetActive(true);
        ChangeBlurryImgState(true);
    }

    /// <summary>
    /// Unlike OnClickBcakBtn, this leaves the blur backdrop to the caller.
    /// </summary>
    private void HideMapChoosePlane()
    {
        _mapLevelScr.gameObject.SetActive(false);
        _backBtn.gameObject.SetActive(false);
        SetFacebookNativeAds();
    }

    void ChangeBlurryImgState(bool isShow)
    {
        _blurryImg.gameObject.SetActive(isShow);
    }

    void OnClickSettingBtn()
    {
        UIMainController.GetInstance().Push(UIType.Setting);
    }

    /// <summary>
    /// The attempt is logged even when no video is loaded, in which case nothing else happens. A
    /// completed view passes the reward amount to UseMoney negated and shows a coin tip. An
    /// incomplete view hides the button until the next AdsCheck poll shows it again.
    /// </summary>
    void OnClickWatchVideoBtn()
    {
        PlayFabManager.instance.TriggerCustomEvent(Analytics.watchRewardVideoAds + "_MainInterface");
        if (AdIronSourcesManager.instance.IsRewardVideoLoaded())
        {
            AdIronSourcesManager.instance.ShowRewardVideo((isComplete) =>
            {
                if (isComplete)
                {
                    PlayFabManager.instance.TriggerCustomEvent(Analytics.watchVideoAdsSuccess + "_MainInterface");
                    ArchiveData.GetInstance().UseMoney(-GameConfig.watchVideoRewardNum);
                    GameUtility.GetInstance().CreateDoMoveTips("You Got " + GameConfig.watchVideoRewardNum + "Coins");
                }
                else
                {
                    _videoRewardBtn.gameObject.SetActive(false);
                }
            });
        }
    }

    void OnClickSelfInfoBtn()
    {
        UIMainController.GetInstance().Push(UIType.SelfProfile);
        UIWindowManager.GetInstance().GetWindow(UIType.SelfProfile).gameObject.GetComponent<SelfProfile>().OnPlaneEnable();
    }


    void onClickRateBtn()
    {
        Application.OpenURL(GameConfig.RateGameAndroidUrl);
    }
    /// <summary>
    /// Reschedules itself by name every two seconds and sets the reward button's visibility from
    /// whether a reward video is loaded.
    /// </summary>
    void AdsCheck()
    {
        Invoke("AdsCheck", 2);
        _videoRewardBtn.gameObject.SetActive(AdIronSourcesManager.instance.IsRewardVideoLoaded());
    }

    /// <summary>
    /// Handler for ON_CHOOSE_MAP_EVENT; it gives the level plane the current width before
    /// activating it, so the plane's layout sees that width.
    /// </summary>
    void OnChooseMapEvent(string mapName, int mapIndex, bool isLocked)
    {
        _mapLevelScr.screenWidth = GameConfig.realScreenWidth;
        _mapLevelScr.gameObject.SetActive(true);
        _mapLevelScr.OnChooseMap(mapName, mapIndex, isLocked);
        _currentMapIndex = mapIndex;
    }

    void PlayMusic()
    {
        AudioManager.instance.PlayBackGroundMusic(MusicType.Music_MainInterface, true);
    }

    /// <summary>
    /// This listener set must match UnRegisterEvent exactly. It is added on every enable and
    /// removed on every disable, so a listener left out of the removal would be added again on each
    /// enable.
    /// </summary>
    public void RegisterEvent()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string, int, bool>("ON_CHOOSE_MAP_EVENT", OnChooseMapEvent);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnSelfInfoChanged", InitSelfInfo);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_HighlyRecommentedData_DownLoad", ShowHighRecommentedOnEnable);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_FacebookNative_Ads_Loaded", SetFacebookNativeAds);
    }

    public void UnRegisterEvent()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string, int, bool>("ON_CHOOSE_MAP_EVENT", OnChooseMapEvent);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnSelfInfoChanged", InitSelfInfo);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_HighlyRecommentedData_DownLoad", ShowHighRecommentedOnEnable);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_FacebookNative_Ads_Loaded", SetFacebookNativeAds);
    }

    /// <summary>
    /// Waits in scaled time through WaitForSeconds; the callback is lost if the coroutine stops
    /// first, for example when this object is deactivated.
    /// </summary>
    IEnumerator DelayTimeCallback(float time, System.Action callBack)
    {
        yield return new WaitForSeconds(time);
        callBack();
    }
}
