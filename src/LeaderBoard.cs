/*
 * Shows a ranking window with a headshot tab and a kill tab, whose rows come from PlayFabManager.
 * Choosing a tab resets the own-rank row and the list rows. It then either starts a download and
 * spins a loading icon, or fills the list at once from data the manager already holds. When the
 * On_OnPlayFabLeaderBoardChanged event arrives, the list is filled for whichever tab is current.
 * Rows are pooled LeaderBoardItem clones: new ones are made only when the list outgrows the pool,
 * and unused ones are hidden rather than destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// Ranking window with two boards, headshot and kill, both global, plus the local
/// player's own rank row and a spinner shown while a download is pending.
/// </summary>
public class LeaderBoard : UIBaseWindow
{
    /// <summary>
    /// Awake sets this to the most recently awakened window, so other code can reach the window
    /// through the type.
    /// </summary>
    public static LeaderBoard Instance = null;

    #region UI

    private Image _titleImg;
    private Text _titleTxt;
    private Button _headShotBtn;
    private Button _killBtn;
    private Button _selfUpdateBtn;
    private Text _rankNumTxt;
    private Text _playerNameTxt;
    private Text _rankItemCountTxt;
    private Image _selfCountryImg;
    private Transform _downLoadLeaderBoardTips;
    private Transform _selfRankItem;
    private Transform _nullLeaderboardTips;
    private Transform _leaderBoardItemParent;
    /// <summary>
    /// Prefab row that CreateLeaderBoardItem clones; it is assigned in the Inspector rather than
    /// found in Awake.
    /// </summary>
    [SerializeField]
    private LeaderBoardItem _leaderBoardItem;

    /// <summary>
    /// Pool of cloned rows: it only grows, and the row at position i shows rank i + 1.
    /// </summary>
    List<LeaderBoardItem> _allLeaderBoardItemList = new List<LeaderBoardItem>();
    /// <summary>
    /// Entries of the board being shown. The reference is replaced only when the manager's list is
    /// non-empty; with an empty board the old list stays, but every row is hidden anyway.
    /// </summary>
    List<PlayFabPlayerInfo> _leaderBoardInfoList = new List<PlayFabPlayerInfo>();
    /// <summary>
    /// Endless spinner rotation; it is killed when results are shown and restarted by
    /// ShowLoadingAnimation.
    /// </summary>
    Tweener _loadingTweener;

    #endregion

    /// <summary>
    /// Tab being shown. The event and button handlers branch on it, and while it is neither Kill
    /// nor HeadShot they do nothing.
    /// </summary>
    private LeaderBoardType _currentLeaderBoardType;

    void Awake()
    {
        Instance = this;
        _titleImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_TitleImage");
        _titleTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Title");
        _headShotBtn = GameUtility.FindDeepChild<Button>(gameObject, "GloabalHeadShotBtn");
        _killBtn = GameUtility.FindDeepChild<Button>(gameObject, "GloabalKillShotBtn");
        _selfUpdateBtn = GameUtility.FindDeepChild<Button>(gameObject, "UpdateBtn");
        _rankNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_SelfRank");
        _playerNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_SelfName");
        _rankItemCountTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_SelfKillNum");
        _selfRankItem = GameUtility.FindDeepChild(gameObject, "SelfRankItem");
        _nullLeaderboardTips = GameUtility.FindDeepChild(gameObject, "NullLeaderboardTips");
        _downLoadLeaderBoardTips = GameUtility.FindDeepChild(gameObject, "DownLoadLeaderBoardTips");
        _leaderBoardItemParent = GameUtility.FindDeepChild(gameObject, "LeaderBoardItemContent");
        _selfCountryImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_SelfCountry");
        // Both tip panels start hidden, so nothing shows until a tab is chosen.
        _nullLeaderboardTips.gameObject.SetActive(false);
        _downLoadLeaderBoardTips.gameObject.SetActive(false);


        // The refresh button goes through OnClickSelfUpdateBtn, which forces a download before
        // reusing the tab click handlers.
        EventTriggerListener.OnClickAddListener(_headShotBtn, OnClickHeadShotBtn);
        EventTriggerListener.OnClickAddListener(_killBtn, OnClickKillBtn);
        EventTriggerListener.OnClickAddListener(_selfUpdateBtn, OnClickSelfUpdateBtn);
    }

    /// <summary>
    /// Set when a refresh of that tab is requested, and cleared by OnEnable or by the board-changed
    /// event while that tab is current.
    /// </summary>
    bool isUpdatingHeadshot;
    bool isUpdatingKill;
    public void OnEnable()
    {
        isUpdatingKill = false;
        isUpdatingHeadshot = false;
        // The own-rank row stays hidden until a board is drawn. The name is filled at once,
        // because ShowSelfRank only sets it when own-rank info exists.
        _selfRankItem.gameObject.SetActive(false);
        UpdateSelfInfo();
        // Each listener added here is removed in OnDisable, so a hidden window ignores these
        // events.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnPlayFabLeaderBoardChanged", OnLeaderBoardInfosChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnPlayFabLoginSuccess", OnPlayFabLoginSuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnSelfInfoChanged", UpdateSelfInfo);
    }

    public void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnPlayFabLeaderBoardChanged", OnLeaderBoardInfosChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnPlayFabLoginSuccess", OnPlayFabLoginSuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnSelfInfoChanged", UpdateSelfInfo);
    }

    /// <summary>
    /// Reruns the current tab's click handler. A tab that showed the spinner because PlayFab was
    /// not logged in then loads its data.
    /// </summary>
    void OnPlayFabLoginSuccess()
    {
        if (PlayFabManager.instance.IsLoginedPlayFab)
        {
            if (_currentLeaderBoardType == LeaderBoardType.Kill)
            {
                OnClickKillBtn();
            }
            else if (_currentLeaderBoardType == LeaderBoardType.HeadShot)
            {
                OnClickHeadShotBtn();
            }
        }
    }

    /// <summary>
    /// Sets the manager's download flag and clears its cached info for this tab, so the click
    /// handler takes its download branch.
    /// </summary>
    void OnClickSelfUpdateBtn()
    {
        if (_currentLeaderBoardType == LeaderBoardType.HeadShot)
        {
            if (!isUpdatingHeadshot)
            {
                PlayFabManager.instance.isNeedDownLoadGlobaHeadShotLeaderboard = true;
                PlayFabManager.instance.ClearLeaderBoardInfo(_currentLeaderBoardType);
                OnClickHeadShotBtn();
            }
            // The flag stays set until OnLeaderBoardInfosChanged or OnEnable clears it, so further
            // presses in between start no new download.
            isUpdatingHeadshot = true;
        }
        else if (_currentLeaderBoardType == LeaderBoardType.Kill)
        {
            if (!isUpdatingKill)
            {
                PlayFabManager.instance.isNeedDownLoadGlobaKillLeaderboard = true;
                PlayFabManager.instance.ClearLeaderBoardInfo(_currentLeaderBoardType);
                OnClickKillBtn();
            }
            isUpdatingKill = true;
        }
    }

    /// <summary>
    /// Public entry for opening the window on the headshot tab.
    /// </summary>
    public void OnEnableChooseHeadShot()
    {
        OnClickHeadShotBtn();
    }

    /// <summary>
    /// The event does not say which board changed, so the current tab is redrawn. Its refresh flag
    /// is cleared so the refresh button works again.
    /// </summary>
    void OnLeaderBoardInfosChanged()
    {
        if (_currentLeaderBoardType == LeaderBoardType.HeadShot)
        {
            isUpdatingHeadshot = false;
            UpdateGlobalLeaderBoard();
        }
        else if (_currentLeaderBoardType == LeaderBoardType.Kill)
        {
            isUpdatingKill = false;
            UpdateKillLeaderBoard();
        }
    }

    void OnClickHeadShotBtn()
    {
        // Rows are cleared before either branch runs, so rows left from the other tab never show
        // while this one loads.
        _selfRankItem.gameObject.SetActive(false);
        _currentLeaderBoardType = LeaderBoardType.HeadShot;
        UpdateLeaderTypeBtnState();
        ClearItemInfo();
        // When not logged in, only the spinner shows; OnPlayFabLoginSuccess later reruns this
        // handler.
        if (!PlayFabManager.instance.IsLoginedPlayFab)
        {
            _downLoadLeaderBoardTips.gameObject.SetActive(true);
            ShowLoadingAnimation();
            return;
        }
        if (PlayFabManager.instance != null && PlayFabManager.instance.isNeedDownLoadGlobaHeadShotLeaderboard)
        {
            // The download only starts here. The list is filled when
            // On_OnPlayFabLeaderBoardChanged reaches OnLeaderBoardInfosChanged.
            PlayFabManager.instance.DownloadGlobalLeaderBoard();
            _downLoadLeaderBoardTips.gameObject.SetActive(true);
            ShowLoadingAnimation();
        }
        else
        {
            UpdateGlobalLeaderBoard();
        }
    }

    /// <summary>
    /// Kill tab mirrors the headshot tab but uses the kill board.
    /// </summary>
    void OnClickKillBtn()
    {
        _selfRankItem.gameObject.SetActive(false);
        _currentLeaderBoardType = LeaderBoardType.Kill;
        UpdateLeaderTypeBtnState();
        ClearItemInfo();
        if (!PlayFabManager.instance.IsLoginedPlayFab)
        {
            _downLoadLeaderBoardTips.gameObject.SetActive(true);
            ShowLoadingAnimation();
            return;
        }
        if (PlayFabManager.instance != null && PlayFabManager.instance.isNeedDownLoadGlobaKillLeaderboard)
        {
            PlayFabManager.instance.DownloadGlobalKillLeaderBoard();
            _downLoadLeaderBoardTips.gameObject.SetActive(true);
            ShowLoadingAnimation();
        }
        else
        {
            UpdateKillLeaderBoard();
        }
    }

    void UpdateLeaderTypeBtnState()
    {
        // The title sprite and text follow the tab. The first child image of each button is hidden
        // on the active tab and shown on the other.
        _titleImg.sprite = ResourceManager.GetInstance().GetLeaderBoardTitleImg(_currentLeaderBoardType == LeaderBoardType.HeadShot);
        _titleTxt.text = (_currentLeaderBoardType == LeaderBoardType.HeadShot) ? "Headshots" : "Kills";
        _killBtn.transform.GetChild(0).GetComponent<Image>().enabled = !(_currentLeaderBoardType == LeaderBoardType.Kill);
        _headShotBtn.transform.GetChild(0).GetComponent<Image>().enabled = !(_currentLeaderBoardType == LeaderBoardType.HeadShot);
    }

    void ShowLoadingAnimation()
    {
        Transform child = _downLoadLeaderBoardTips.transform.GetChild(0);
        // A running spin is killed and its angle reset to zero, so each new spin starts upright.
        if (_loadingTweener != null)
        {
            _loadingTweener.Kill();
            child.transform.localEulerAngles = Vector3.zero;
        }
        // Adds 360 degrees around local z every 2 seconds at linear ease; a loop count of -1 makes
        // it repeat until killed.
        _loadingTweener = child.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 360), 2f, RotateMode.LocalAxisAdd);
        _loadingTweener.SetEase(Ease.Linear);
        _loadingTweener.SetLoops(-1, LoopType.Restart);
    }

    void UpdateGlobalLeaderBoard()
    {
        ShowSelfRank(LeaderBoardType.HeadShot);
        // isNull is true when the manager is missing or its list is empty. For example, 0 entries
        // shows the empty-board tip and no rows.
        bool isNull = (PlayFabManager.instance == null || PlayFabManager.instance.GetHeadShotLeadboardInfoList().Count < 1);
        if (!isNull)
        {
            _leaderBoardInfoList = PlayFabManager.instance.GetHeadShotLeadboardInfoList();
        }
        UpdateLeaderBoardType(isNull);
    }

    void UpdateKillLeaderBoard()
    {
        ShowSelfRank(LeaderBoardType.Kill);
        bool isNull = (PlayFabManager.instance == null || PlayFabManager.instance.GetKillLeadboardInfoList().Count < 1);
        if (!isNull)
        {
            _leaderBoardInfoList = PlayFabManager.instance.GetKillLeadboardInfoList();
        }
        UpdateLeaderBoardType(isNull);
    }

    void UpdateLeaderBoardType(bool isNull)
    {
        // Whatever the result, the spinner stops and the download tip hides before the rows or the
        // empty tip are shown.
        if (_loadingTweener != null)
        {
            _loadingTweener.Kill();
        }
        _downLoadLeaderBoardTips.gameObject.SetActive(false);
        if (!isNull)
        {
            _nullLeaderboardTips.gameObject.SetActive(false);
            UpdateLeaderItemInfo();
        }
        else
        {
            _nullLeaderboardTips.gameObject.SetActive(true);
            ClearItemInfo();
        }
    }

    /// <summary>
    /// 更新项的信息
    /// </summary>
    void UpdateLeaderItemInfo()
    {
        // With 25 entries and 20 pooled rows, 5 rows are created. With 15 entries the shortfall is
        // -5, so none are created and the extra 5 stay hidden.
        int shortfall = (_leaderBoardInfoList.Count - _allLeaderBoardItemList.Count);
        if (shortfall > 0)
        {
            CreateLeaderBoardItem(shortfall);
        }
        // Clearing comes after creation because new clones start active; only the first Count rows
        // are then reactivated, with rank index + 1.
        ClearItemInfo();
        int index = 0;
        foreach (PlayFabPlayerInfo pfpi in _leaderBoardInfoList)
        {
            LeaderBoardItem item = _allLeaderBoardItemList[index];
            item.gameObject.SetActive(true);
            item.Init(pfpi, index + 1);
            index++;
        }
    }

    /// <summary>
    /// 多生成增加的项
    /// </summary>
    void CreateLeaderBoardItem(int num)
    {
        for (int index = 0; index < num; index++)
        {
            // SetParent keeps the world position by default, so the local position, scale and
            // rotation are reset to sit the clone at the parent's origin at full size.
            LeaderBoardItem item = Instantiate(_leaderBoardItem);
            item.gameObject.SetActive(true);
            item.transform.SetParent(_leaderBoardItemParent);
            item.gameObject.transform.localPosition = Vector3.zero;
            item.gameObject.transform.localScale = Vector3.one;
            item.gameObject.transform.localEulerAngles = Vector3.zero;
            _allLeaderBoardItemList.Add(item);
        }
    }

    void ClearItemInfo()
    {
        // Blanks and hides every pooled row; the pool size is unchanged.
        foreach (LeaderBoardItem item in _allLeaderBoardItemList)
        {
            item.Clear();
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Makes the own-rank row visible before the data check; with no own-rank info it shows only
    /// the name, with no rank, count or flag.
    /// </summary>
    void ShowSelfRank(LeaderBoardType type)
    {
        _selfRankItem.gameObject.SetActive(true);
        _rankNumTxt.text = string.Empty;
        _rankItemCountTxt.text = string.Empty;
        _selfCountryImg.enabled = false;
        // The Kill and HeadShot branches differ only in which own-rank getter they read. The flag
        // shows only when the saved country code is in the resource manager's list.
        switch (type)
        {
            case LeaderBoardType.Null:
                break;
            case LeaderBoardType.Kill:
                if (PlayFabManager.instance.GetSelfKillRankInfo() != null)
                {
                    _rankNumTxt.text = PlayFabManager.instance.GetSelfKillRankInfo()._rank + string.Empty;
                    _playerNameTxt.text = PlayFabManager.instance.GetSelfDisPlayName();
                    _rankItemCountTxt.text = PlayFabManager.instance.GetSelfKillRankInfo()._maxRankItemCount + string.Empty;
                    string country = ArchiveData.GetInstance().GetSelfCountryCode();
                    if (ResourceManager.GetInstance().GetCountryCodeList().Contains(country))
                    {
                        _selfCountryImg.enabled = true;
                        _selfCountryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(country);
                    }
                    else
                    {
                        _selfCountryImg.enabled = false;
                    }
                }
                break;
            case LeaderBoardType.HeadShot:
                if (PlayFabManager.instance.GetSelfHeadShotRankInfo() != null)
                {
                    _rankNumTxt.text = PlayFabManager.instance.GetSelfHeadShotRankInfo()._rank + string.Empty;
                    _playerNameTxt.text = PlayFabManager.instance.GetSelfDisPlayName();
                    _rankItemCountTxt.text = PlayFabManager.instance.GetSelfHeadShotRankInfo()._maxRankItemCount + string.Empty;
                    string country = ArchiveData.GetInstance().GetSelfCountryCode();
                    if (ResourceManager.GetInstance().GetCountryCodeList().Contains(country))
                    {
                        _selfCountryImg.enabled = true;
                        _selfCountryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(country);
                    }
                    else
                    {
                        _selfCountryImg.enabled = false;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Runs on enable and on On_OnSelfInfoChanged.
    /// </summary>
    void UpdateSelfInfo()
    {
        _playerNameTxt.text = PlayFabManager.instance.GetSelfDisPlayName();
    }

    void Update()
    {
    }
}
