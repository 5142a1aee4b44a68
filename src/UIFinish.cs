/*
 * Runs the end-of-game screen. SetGameEndValue shows the win or loss title, a localized button
 * label, the time, kills and headshots, uploads the scores once and shows a banner. SetReward
 * counts the reward text toward a target over several frames. While enabled, the screen listens
 * for purchase results for the no-ads product, offers one weapon for trial, and every half second
 * checks whether a rewarded video is loaded to show or hide the double-reward button and the trial
 * panel. Awake finds the titles and hooks the clicks, and OnDisable removes the listeners and
 * hides the banner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIFinish : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the screen that woke most recently, so the screen can be reached without a
    /// reference.
    /// </summary>
    public static UIFinish instance = null;

    public Text txtReward;

    public Button btnDoubleReward;

    public Text gameTimeTxt;
    public Text killNum;
    public Text headShotsNum;
    public Text textPlayContinue;
    public Text textRestart;

    public Button buyBtn;

    public Button _nextBtn;
    public Button _replyBtn;
    public Button _noAdsBtn;
    public ShopPlane shopplane;

    /// <summary>
    /// Both titles start hidden in Awake, and SetGameEndValue shows exactly one of them.
    /// </summary>
    private Text _title_Win;
    private Text _title_Lose;

    public RectTransform rt_NativeDisplay;
    protected Vector3 nativeOriginPoint;

    /// <summary>
    /// rewardCount is the target of the count, and currentReward is the value shown so far.
    /// </summary>
    protected int rewardCount = 0;
    protected int currentReward = 0;

    /// <summary>
    /// Holds the running count, so that SetReward can stop it before starting another.
    /// </summary>
    protected Coroutine dynamicMoneyDisplay = null;

    /// <summary>
    /// Reset on each enable, so scores upload once each time the screen is shown.
    /// </summary>
    private bool isUploadNum;

    public TryWeaponPlane tryWeaponPlane;
    [HideInInspector]
    public bool isDoubleReward = false;
    /// <summary>
    /// Once true, CheckTryWeaponRewardVideoState cancels itself and leaves the trial panel as it
    /// is.
    /// </summary>
    public bool isHasReward = false;
    /// <summary>
    /// Only ever set to true, so SetGameEndValue shows the banner at most once for the life of this
    /// object, while OnDisable hides it every time.
    /// </summary>
    private bool _isShownBanner = false;

    /// <summary>
    /// Read from PurchaseManage on every enable, and purchase events are matched against it.
    /// </summary>
    private string _noAdsProductId = string.Empty;

    void Awake()
    {
        instance = this;
        _title_Win = GameUtility.FindDeepChild<Text>(this.gameObject, "Title_Win");
        _title_Lose = GameUtility.FindDeepChild<Text>(this.gameObject, "Title_Lose");
        _title_Win.gameObject.SetActive(false);
        _title_Lose.gameObject.SetActive(false);

        EventTriggerListener.OnClickAddListener(buyBtn, OnClickBuyBtn, true);
        EventTriggerListener.OnClickAddListener(_noAdsBtn, OnClickNoAdsBtn, true);
        EventTriggerListener.OnClickAddListener(_nextBtn, OnClickNextBtn, true);
        EventTriggerListener.OnClickAddListener(_replyBtn, OnClickReplayBtn, true);
    }

    public void OnEnable()
    {
        // These handlers are removed in OnDisable, so repeated enable cycles do not stack them.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_PurchaseSuccess", OnMoneyPurchasedSuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_PurchaseFailed", OnMoneyPurchaseFailed);

        _noAdsProductId = PurchaseManage.instance.NoAdsProductId;

        isUploadNum = false;
        GameConst.GetInstance().isGameEnd = true;
        tryWeaponPlane.gameObject.SetActive(false);
        // The no-ads button stays visible unless the archive records 1, the value written after a
        // successful no-ads purchase.
        _noAdsBtn.gameObject.SetActive(ArchiveData.GetInstance().GetIsCostMoney() != 1);
        // Added on each enable and removed in OnDisable, so a click fires OnDoubleClicked once.
        btnDoubleReward.onClick.AddListener(OnDoubleClicked);

        CheckIsHasCanTryWeapon();
        // Both checks first run after 0.1 s and then every 0.5 s, until their flag becomes true.
        InvokeRepeating("CheckRewardVideoState", 0.1f, 0.5f);
        InvokeRepeating("CheckTryWeaponRewardVideoState", 0.1f, 0.5f);
    }

    public void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_PurchaseSuccess", OnMoneyPurchasedSuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_PurchaseFailed", OnMoneyPurchaseFailed);

        btnDoubleReward.onClick.RemoveListener(OnDoubleClicked);
        isDoubleReward = false;
        ShowHideBanner(false);
    }

    private void OnMoneyPurchasedSuccess(string productId)
    {
        // Only the no-ads product is handled, and other product ids are ignored.
        if (productId == _noAdsProductId)
        {
            Debug.LogError("OnMoneyPurchasedSuccess     " + productId);
            _noAdsBtn.gameObject.SetActive(false);
            // Storing 1 and saving keeps the no-ads button hidden on later enables as well.
            ArchiveData.GetInstance().SetIsCostMoney(1);
            GamePlayData.SaveCloudData();
        }
    }

    private void OnMoneyPurchaseFailed(string productId)
    {
        if(productId == _noAdsProductId)
        { }
    }

    private void CheckIsHasCanTryWeapon()
    {
        List<WeaponItem> weaps = WeaponManager.Instance.weapons;
        WeaponItem savedTryWeapon = null;
        string tryWeaponName = ArchiveData.GetInstance().GetPlayerTryWeaponName();

        Dictionary<int, WeaponItem> canTryWeapons = new Dictionary<int, WeaponItem>();


        for (int i = 0; i < weaps.Count; i++)
        {
            // Weapons at index 0 and 1 are never offered. Any other weapon qualifies when it is
            // not owned and is marked triable.
            if (i != 0 && i != 1)
            {
                if (!weaps[i].owned && weaps[i].isCanTryWeapon)
                {
                    canTryWeapons.Add(i, weaps[i]);
                }
            }
        }
        // With no candidate, weapon 3 is offered even if it is owned or not triable, which
        // requires the list to hold at least four weapons.
        if (canTryWeapons.Count < 1)
        {
            canTryWeapons.Add(3, weaps[3]);
        }

        WeaponItem randomWeapon = null;
        if (canTryWeapons.Count > 0)
        {
            // The integer Range excludes its maximum, so with 3 candidates index is 0, 1 or 2.
            int index = UnityEngine.Random.Range(0, canTryWeapons.Count);

            int currentIndex = 0;
            // Walks the dictionary in enumeration order to take the entry at the chosen position.
            // In the same pass it looks for the weapon whose display name matches the saved trial
            // name.
            foreach (KeyValuePair<int, WeaponItem> item in canTryWeapons)
            {
                if (currentIndex == index)
                {
                    randomWeapon = item.Value;
                }
                currentIndex++;

                if (tryWeaponName == item.Value.type.DisplayName)
                {
                    savedTryWeapon = item.Value;
                }
            } 
        }

        // A saved trial weapon takes priority over the random pick and is passed with true.
        if (savedTryWeapon != null)
        {
            tryWeaponPlane.SetTryWeaponIndex(savedTryWeapon, true);
        }
        else if (randomWeapon != null)
        {
            tryWeaponPlane.SetTryWeaponIndex(randomWeapon, false);
        }

        // The fallback guarantees at least one candidate, so a weapon is set here and the panel is
        // shown. The video check can hide the panel again 0.1 s later.
        tryWeaponPlane.gameObject.SetActive(savedTryWeapon != null || randomWeapon != null);
    }

    private void CheckTryWeaponRewardVideoState()
    {
        // Until a reward is granted, the panel is visible only while a rewarded video is loaded.
        if (!isHasReward)
        {
            tryWeaponPlane.gameObject.SetActive(AdIronSourcesManager.instance.IsRewardVideoLoaded());
        }
        else
        {
            CancelInvoke("CheckTryWeaponRewardVideoState");
        }
    }

    private void CheckRewardVideoState()
    {
        // Until the double reward is taken, the button is visible only while a rewarded video is
        // loaded.
        if (!isDoubleReward)
        {
            btnDoubleReward.gameObject.SetActive(AdIronSourcesManager.instance.IsRewardVideoLoaded());
        }
        else
        {
            CancelInvoke("CheckRewardVideoState");
        }
    }

    private void ShowHideBanner(bool isShow)
    {
        if (isShow)
        {
            AdIronSourcesManager.instance.ShowBanner();
        }
        else
        {
            AdIronSourcesManager.instance.HideBanner();
        }
    }

    private void OnClickBuyBtn()
    {
        shopplane.gameObject.SetActive(true);
    }

    private void OnClickNoAdsBtn()
    {
        PurchaseManage.instance.BuyProduct(_noAdsProductId);
    }

    // Next and Replay go back to the lobby, which opens the level chooser at the next or the same
    // level.
    private void OnClickNextBtn()
    {
        LoadingOnces.Instance.isToNextLevel = true;
        LoadingScenesManager.GetInstance.LoadStartScene();
    }

    private void OnClickReplayBtn()
    {
        LoadingOnces.Instance.isRetryCurrentLevel = true;
        LoadingScenesManager.GetInstance.LoadStartScene();
    }

    public void OnDoubleClicked()
    {
        // Broadcasts the reward request as a LeanTween event and hides the button at once.
        LeanTween.dispatchEvent((int)CustomEventType.EVENT_POSTRELOADREWARD);
        vp_Utility.Activate(btnDoubleReward.gameObject, false);
    }

    public void SetGameEndValue(bool isSuccess, int gameTime)
    {
        // Replay is visible only after a loss, and Next only after a win.
        _replyBtn.gameObject.SetActive(!isSuccess);
        _nextBtn.gameObject.SetActive(isSuccess);

        string sceneName = GameConst.GetInstance().currentMapName;
        if (!isSuccess)
        {
            _title_Lose.gameObject.SetActive(true);
            string btnContinue = "Replay";
            // Any language without its own case falls back to the English label.
            switch (LoadingOnces.Instance.currentGameLanguage)
            {
                case GameLanguage.English:
                    btnContinue = "Replay";
                    break;
                case GameLanguage.ChineseSimplified:
                    btnContinue = "重新开始";
                    break;
                case GameLanguage.ChineseTraditional:
                    btnContinue = "重新開始";
                    break;
                case GameLanguage.Japanese:
                    btnContinue = "新たに始める";
                    break;
                case GameLanguage.Portuguese:
                    btnContinue = "Começar de novo";
                    break;
                default:
                    btnContinue = "Replay";
                    break;
            }
            textRestart.text = btnContinue;
        }
        else
        {
            _title_Win.gameObject.SetActive(true);
            string btnContinue = "Next";
            switch (LoadingOnces.Instance.currentGameLanguage)
            {
                case GameLanguage.English:
                    btnContinue = "Next";
                    break;
                case GameLanguage.ChineseSimplified:
                    btnContinue = "下一关";
                    break;
                case GameLanguage.ChineseTraditional:
                    btnContinue = "下一關";
                    break;
                case GameLanguage.Japanese:
                    btnContinue = "次のステージ";
                    break;
                case GameLanguage.Portuguese:
                    btnContinue = "Próximo nível";
                    break;
                default:
                    btnContinue = "Next";
                    break;
            }

            textPlayContinue.text = btnContinue;
        }
        gameTimeTxt.text = GameUtility.SecondToMinute(gameTime);
        killNum.text = GameManager.Instance.killEnemyNum + string.Empty;
        headShotsNum.text = GameManager.Instance.headShotNum + string.Empty;

        // The score upload and cloud save run once per enable, even if this method is called
        // again.
        if (!isUploadNum)
        {
            // Headshots are uploaded only when above zero, while kills are always uploaded.
            if (GameManager.Instance.headShotNum > 0)
            {
                PlayFabManager.instance.UpdateCurrentGameLeaderboard(GameManager.Instance.headShotNum, true);
            }
            PlayFabManager.instance.UpdateCurrentGameLeaderboard(GameManager.Instance.killEnemyNum, false);

            isUploadNum = true;
            GamePlayData.SaveCloudData();
        }

        if (!_isShownBanner)
        {
            _isShownBanner = true;
            ShowHideBanner(true);
        }
        // Incremented on every call, unlike the one-time upload above.
        LoadingOnces.Instance.alreadyPlayTimes++;
    }

    public void SetReward(int rw)
    {
        // The count starts from currentReward, so a second call during a count continues from the
        // value reached instead of from 0.
        rewardCount = rw;

        if (dynamicMoneyDisplay != null)
            StopCoroutine(dynamicMoneyDisplay);

        dynamicMoneyDisplay = StartCoroutine(DynamicDisplayMoeny(rewardCount, currentReward, 50));
    }

    private IEnumerator DynamicDisplayMoeny(int to, int from = 0, int time = 50)
    {
        if (txtReward != null)
        {
            int diff = to - from;
            // Step is the difference divided by time, rounded up. For example, 0 to 120 over 50
            // gives ceil(2.4) = 3 and reaches 120 in 40 frames, while 120 down to 0 gives
            // ceil(-2.4) = -2.
            int step = Mathf.CeilToInt((float)diff / time);
            while (from != to)
            {
                // Abs lets the count run downward too. Equal values skip the loop. A step rounded
                // to 0, on a drop of less than time, snaps to the target.
                if (step != 0 && Mathf.Abs(to - from) >= Mathf.Abs(step))
                {
                    from += step;
                }
                else
                {
                    from = to;
                }
                txtReward.text = from.ToString();
                currentReward = from;
                // Waits one frame between steps.
                yield return null;
            }
        }

        // Cleared when the count ends, and also when txtReward is missing.
        dynamicMoneyDisplay = null;
    }
}
