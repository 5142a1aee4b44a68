/*
 * Runs the pre-match menu window: Back, Play, a reward button and a map/shop switch. Awake finds
 * the child controls, wires the buttons and moves the shop panel two screen widths to the right so
 * only the map shows at first. The switch buttons call ChangeSelect only when the view really
 * changes; it swaps both button sprites and slides the two panels with LeanTween. Play fills in a
 * default map and level, writes them to GameConst and starts loading the scene. The static
 * Instance is set on Awake and OnEnable and cleared on OnDisable.
 */
using UnityEngine;
using vp_FPSExample;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class GameMenuPlane : UIBaseWindow
{
    private Button _backBtn;
    private Button _playGameBtn;
    private Button _mapBtn;
    private Button _shopBtn;
    private Button _rewardButton;

    private RectTransform tips;  

    private ShopManager _shopManager;
    private Levels _mapLevels;
    private RectTransform LoadingT;

    RectTransform oldShowTransform;
    RectTransform currentShowTransform;
    /// <summary>
    /// True while the map panel is on screen; it starts true because Awake moves the shop out of
    /// view.
    /// </summary>
    private bool _currentShowMap = true;

    public static bool lanuchAds = false;

    public static GameMenuPlane Instance = null;

    private void Awake()
    {   
        Instance = this;
        _backBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Back");
        _playGameBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Play");
        _mapBtn = GameUtility.FindDeepChild<Button>(gameObject, "BtnMap");
        _shopBtn = GameUtility.FindDeepChild<Button>(gameObject, "BtnShop");
        _rewardButton = GameUtility.FindDeepChild<Button>(gameObject, "RewardButton");

        _shopManager = GameUtility.FindDeepChild<ShopManager>(gameObject, "Shop");
        _mapLevels = GameUtility.FindDeepChild<Levels>(gameObject, "Map");
        tips = GameUtility.FindDeepChild(gameObject, "Tips").GetComponent<RectTransform>();
        if (_shopManager)
        {
            RectTransform rt = _shopManager.gameObject.GetComponent<RectTransform>();
            // Two screen widths to the right, matching the distance ChangeSelect slides the
            // panels.
            rt.anchoredPosition += new Vector2(Screen.width * 2, 0);
        }

        EventTriggerListener.OnClickAddListener(_backBtn, OnClickBackBtn);
        EventTriggerListener.OnClickAddListener(_playGameBtn, OnClickPlayBtn);
        EventTriggerListener.OnClickAddListener(_mapBtn, OnClickShowMapBtn);
        EventTriggerListener.OnClickAddListener(_shopBtn, OnClickShowShopBtn);
        EventTriggerListener.OnClickAddListener(_rewardButton, OnRewardClicked);
    }

    private void OnClickBackBtn()
    {
        UIMainController.GetInstance().Pop();
        // StartGame is pushed only when it is not already in the stack, so Back never stacks a
        // second copy.
        if (!UIMainController.GetInstance().windowStack.Contains(UIType.StartGame))
        {
            UIMainController.GetInstance().Push(UIType.StartGame);
        }
    }

    private void OnClickPlayBtn()
    {
        // -1 means unset; the defaults are map 1 and the user's current level for that map.
        if (GameValue.mapId == -1)
        {
            GameValue.mapId = 1;
        }
        if (GameValue.level == -1)
        {
            GameValue.level = Player.CurrentUser.GetSceneCurrentLevel(GameValue.mapId);
        }
        // The match reads its map and level from GameConst, as MapChoosePlane sets them.
        GameConst.GetInstance().currentMapName = "ChooseMapBtn" + GameValue.mapId;
        GameConst.GetInstance().currentMapLevel = GameValue.level;

        // The coroutine is started on this component, so it runs only while this object stays
        // active.
        UIMainController.GetInstance().Push(UIType.Loading);
        StartCoroutine(UIWindowManager.GetInstance().GetWindow(UIType.Loading).GetComponent<LoadingGame>().LoadScene(GameValue.s_CurrentSceneName));
    }

    void OnRewardClicked()
    {
    }


    private void OnClickShowMapBtn()
    {
        if (!_currentShowMap)
        {
            _currentShowMap = true;
            ChangeSelect();
        }
    }

    private void OnClickShowShopBtn()
    {
        if (_currentShowMap)
        {
            _currentShowMap = false;
            ChangeSelect();
        }
    }

    private void ChangeSelect()
    {
        _mapBtn.GetComponent<Image>().sprite = ResourceManager.GetInstance().GetMapAndShopBtnSprite(_currentShowMap);
        _shopBtn.GetComponent<Image>().sprite = ResourceManager.GetInstance().GetMapAndShopBtnSprite(!_currentShowMap);

        if (_currentShowMap)
        {
            currentShowTransform = _mapLevels.gameObject.GetComponent<RectTransform>();
            oldShowTransform = _shopManager.gameObject.GetComponent<RectTransform>();
        }
        else
        {
            currentShowTransform = _shopManager.gameObject.GetComponent<RectTransform>();
            oldShowTransform = _mapLevels.gameObject.GetComponent<RectTransform>();
        }

        // The outgoing panel moves two widths left of where it is and the incoming one goes to x =
        // 0; first switch to the shop: map 0 to -2W, shop +2W to 0; back again: shop 0 to -2W, map
        // -2W to 0.
        LeanTween.moveX(oldShowTransform, oldShowTransform.anchoredPosition.x - Screen.width * 2, 0.5f);
        LeanTween.moveX(currentShowTransform, 0, 0.5f);
    }

    void DisplayAds()
    {
        if (lanuchAds == false)
        {
        }
    }

    void OnVideoCompleted(bool completed)
    {
        // The reward is given only when the video finished.
        if (completed)
        {
            ArchiveData.GetInstance().UseMoney(-GameConfig.watchVideoRewardNum);
			ShowTips("You got " + GameConfig.watchVideoRewardNum.ToString() + " !!!");
        }
    }
    
    
    public void ShowTips(string str)
    {
        // With no Tips object found in Awake, the message is dropped.
        if (tips)
        {
            CommonUtils.SetChildText(tips, "Text", str);
            tips.gameObject.Activate(true);
            // A pending hide is cancelled so an earlier timer cannot hide a newer tip; each call
            // shows the tip for a fresh 3 seconds.
            if (tipsHandle != null)
            {
                LeanTween.cancel(tipsHandle.id);
            }
            tipsHandle = LeanTween.delayedCall(3, () => 
            {
                tips.gameObject.Activate(false);
                tipsHandle = null;
            });
        }
    }

    /// <summary>
    /// Handle of the pending hide call, or null when none is pending.
    /// </summary>
    protected LTDescr tipsHandle = null;
    public void OnEnable()
    {
        Instance = this;
    }

	public void Update ()
	{
	    // Polled each frame so the reward button appears only while a rewarded video is loaded.
	    _rewardButton.gameObject.SetActive(AdIronSourcesManager.instance.IsRewardVideoLoaded());
	}
    public void OnDisable()
    {
        // Cleared so other code does not reach this window while it is hidden.
        Instance = null;
    }
}
