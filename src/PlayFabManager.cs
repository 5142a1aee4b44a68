/*
 * Unity singleton component that logs the device into PlayFab on Start and, once login succeeds,
 * drives all later cloud work: it reads title data for ad and promotion settings, fetches the
 * player's profile to fill in country and display name, loads saved publisher data, and reads and
 * writes leaderboard statistics. PlayFabClientAPI answers asynchronously, so results are not
 * returned. They land in shared fields such as the rank infos, the leaderboard dictionaries and
 * the four old-board counters, and are announced through named events on EventDispatcher. Almost
 * every request reads _loginResult.PlayFabId, so it has to run after PlayFabLoginResult has stored
 * it. The class also sends Google Play receipts for validation and downloads promotion images,
 * caching one of them on disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Internal;
using PlayFab.Json;
using UnityEngine.Purchasing;
using UnityEngine.UI;
/// <summary>
/// Coroutines for avatars and promotion images are started on this component, so its GameObject
/// must stay active while downloads are in flight.
/// </summary>
public class PlayFabManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake to the component that woke most recently; other code reaches the manager
    /// through this field.
    /// </summary>
    public static PlayFabManager instance = null;

    /// <summary>
    /// Null until login succeeds; methods that read PlayFabId from it assume PlayFabLoginResult has
    /// already run.
    /// </summary>
    private LoginResult _loginResult;

    /// <summary>
    /// Set to true only in PlayFabLoginResult and never reset in this class, not even by
    /// ClearPlayFabData.
    /// </summary>
    private bool _isLoginedPlayFab;

    /// <summary>
    /// 存档版本
    /// </summary>
    [HideInInspector]
    public Int32 playfabDataSavedVersion;

    /// <summary>
    /// 首次 下载云端 存档数据
    /// </summary>
    [HideInInspector]
    public bool isFirstDownDownData = false;

    /// <summary>
    /// 最大的下载数量
    /// </summary>
    int maxDownloadNum = 100;

    /// <summary>
    /// 自己存档数据 key
    /// </summary>
    [HideInInspector]
    public string csPlayerData = "CSPlayerData";


    /// <summary>
    /// 能否 显示原生广告
    /// </summary>
    public bool isCanLoadNativeAds = true;

    /// <summary>
    /// Filled from the UnityAdsFirstCountryCode title data; entries are appended on every
    /// title-data load and never cleared here.
    /// </summary>
    public List<string> unityAdsFirstList = new List<string>();



    #region 排行榜 相关
    /// <summary>
    /// True from DownloadGlobalLeaderBoard until GetPlayerLeaderBoardResult handles the headshot
    /// board; the kill flag below works the same way for the kill board.
    /// </summary>
    public bool isDownLoadingGlobalHeadShotLeaderBoard = false;

    public bool isDownLoadingGlobalKillLeaderBoard = false;

    /// <summary>
    /// 是否 需要下载世界的榜单
    /// </summary>
    public bool isNeedDownLoadGlobaHeadShotLeaderboard = true;
    /// <summary>
    /// UpdatKillLeaderBoard sets this back to true and a finished kill-board download clears it;
    /// nothing here downloads in response to it.
    /// </summary>
    public bool isNeedDownLoadGlobaKillLeaderboard = true;

    /// <summary>
    /// 全球 headshot 排行榜 关键字
    /// </summary>
    string _globardHeadShotLeaderBoardName = "GlobalHeadShotLeaderboard_MaxNum";

    /// <summary>
    /// 全球 kill  排行榜 关键字
    /// </summary>
    string _globardKillLeaderBoardName = "GlobalKillLeaderboard_MaxNum";


    /// <summary>
    /// Older statistic names. They are read only while the archive flag from
    /// GetIsNeedDownLoadLeaderboard is 0, and their values are summed into the _MaxNum boards.
    /// </summary>
    string _fristGlobardHeadShotLeaderBoardName = "GlobalHeadShotLeaderboard";
    string _fristGlobardKillLeaderBoardName = "GlobalKillLeaderboard";

    /// <summary>
    /// Second generation of old boards; UpdateOldPlayerLeaderboardNum adds their values to the
    /// first generation's.
    /// </summary>
    string _secondGlobardHeadShotLeaderBoardName = "GlobalHeadShotLeaderboard2";
    string _secondGlobardKillLeaderBoardName = "GlobalKillLeaderboard2";


    /// <summary>
    /// 全球 headshot 排行榜 内容
    /// </summary>
    Dictionary<string, PlayFabPlayerInfo> _globalHeadShotLeaderBoardInfos = new Dictionary<string, PlayFabPlayerInfo>();
    /// <summary>
    /// 全球 kill 排行榜 内容
    /// </summary>
    Dictionary<string, PlayFabPlayerInfo> _globalKillLeaderBoardInfos = new Dictionary<string, PlayFabPlayerInfo>();

    /// <summary>
    /// Own rank on the current boards. It comes from the one-row around-player query or from
    /// finding the player's own row in a full download, whichever arrives last, and stays null
    /// until one of them succeeds.
    /// </summary>
    PlayFabPlayerInfo _selfHeadShotRankInfo;
    PlayFabPlayerInfo _selfKillRankInfo;

    /// <summary>
    /// 玩家 自己的 playfab排行榜 名字
    /// </summary>
    private string selfDisPlayName = string.Empty;

    /// <summary>
    /// 玩家 自己的 头像ID
    /// </summary>
    int _headIconIndex = -1;

    /// <summary>
    /// -1 means the board has not answered yet, and 0 means it answered with no entry for this
    /// player; the merge waits until none of the four counters is -1.
    /// </summary>
    int firstLeaderboardHeadshotNum = -1;
    int firstLeaderboardKillNum = -1;

    int secondLeaderboardHeadshotNum = -1;
    int secondLeaderboardKillNum = -1;
    #endregion

    #region 内购验证
    /// <summary>
    /// 购买 订单ID
    /// </summary>
    public string purchaseOrderId = "orderId";

    #endregion



    #region GooglePlayAdRecommended 广推

    /// <summary>
    /// 是否能开始 加载 ad广推图
    /// </summary>
    public bool isAdHighlyRecommentedImgDownLoadSuccess = false;
    /// <summary>
    /// 广推数据 是否下载 完成
    /// </summary>
    public bool isHighlyRecommentedDataAlreadyDownload = false;

    /// <summary>
    /// 广推列表
    /// </summary>
    public List<AdHighlyRecommentedMessage> adHighRecommentedMessageList = new List<AdHighlyRecommentedMessage>();

    /// <summary>
    /// 播放倍率
    /// </summary>
    public int showInterval = 1;
    #endregion

    private delegate int DelLambda(int i1, int i2);

    /// <summary>
    /// The setter is private, so only the login callback can mark the session as logged in.
    /// </summary>
    public bool IsLoginedPlayFab
    {
        get
        {
            return _isLoginedPlayFab;
        }
        private set
        {
            _isLoginedPlayFab = value;
        }
    }
    private void Awake()
    {
        Debug.Log("PlayFabManager");
        // Runs in Awake so the static is set before any Start in the scene reaches for it.
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Login is the first step; every other cloud request in this class is issued from the
        // login callback or after it.
        LoginPlayFab_Local();
    }
    /// <summary>
    /// Shared failure handler. It only logs, so each caller does its own recovery, such as
    /// reporting false to a callback, before or after calling it.
    /// </summary>
    private void PlayFabFailedCalllBack(PlayFabError error)
    {
        Debug.LogError("PlayFab Error CallBack " + error.Error + " request Error Des: " + error.GenerateErrorReport());
    }

    #region Login PlayFab
    private void LoginPlayFab_Local()
    {
        // The device's unique identifier serves as the custom ID and CreateAccount is true, so the
        // first run on a device creates an account and later runs on the same identifier log back
        // into it.
        LoginWithCustomIDRequest request = new LoginWithCustomIDRequest();
        request.CustomId = SystemInfo.deviceUniqueIdentifier;
        request.CreateAccount = true;

        PlayFabClientAPI.LoginWithCustomID(request, PlayFabLoginResult, (error) => { PlayFabFailedCalllBack(error); }, null, null);
    }
    /// <summary>
    /// 清理 login 验证数据
    /// </summary>
    public void ClearPlayFabData()
    {
        // Clears only the SDK's stored credentials; _loginResult and IsLoginedPlayFab keep their
        // values.
        PlayFabClientAPI.ForgetAllCredentials();
    }

    private void PlayFabLoginResult(LoginResult result)
    {
        // The result and the flag are stored before anything else because every request below
        // reads PlayFabId, and the statistic and publisher-data writers refuse to run while the
        // flag is false.
        _loginResult = result;

        Debug.Log("LoginResult  Success   ");
        Debug.Log("LoginResult  Success   " + result.PlayFabId);

        IsLoginedPlayFab = true;

        // PlayFab 获取用户登陆 排行榜 数据
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnPlayFabLoginSuccess");



        // One-row around-player queries fill _selfHeadShotRankInfo and _selfKillRankInfo for the
        // current boards.
        GetLeaderboardForUserCharacters(_globardHeadShotLeaderBoardName);


        GetLeaderboardForUserCharacters(_globardKillLeaderBoardName);



        // The old-board merge runs only while the archive flag is 0. UpdateOldPlayerLeaderboardNum
        // sets it to 1 once the merge is done, so later logins skip these four requests. All four
        // are sent at once, and the merge waits for all four replies.
        if (ArchiveData.GetInstance().GetIsNeedDownLoadLeaderboard() == 0)
        {
            GetLeaderboardForUserCharacters(_fristGlobardHeadShotLeaderBoardName);


            GetLeaderboardForUserCharacters(_fristGlobardKillLeaderBoardName);


            GetLeaderboardForUserCharacters(_secondGlobardHeadShotLeaderBoardName);


            GetLeaderboardForUserCharacters(_secondGlobardKillLeaderBoardName);

        }
        // The profile reply supplies the country code and either the stored display name or a
        // newly generated one.
        GetPlayerProfileInfo(_loginResult.PlayFabId);

        // Saved cloud data is handed to GamePlayData when it arrives.
        GetSelfPlubishData();

        LoadTitleData();

    }
    /// <summary>
    /// Only these six keys are requested; a key that is not set on the server is simply absent from
    /// result.Data and its branch never runs.
    /// </summary>
    private void LoadTitleData()
    {
        var request = new GetTitleDataRequest();
        request.Keys = new List<string>()
            {
                  "UnityAdsPercentage_Interstitial","UnityAdsPercentage_RewardVideo","UnityAdsFirstCountryCode","CommonPromotionMessages","HighlyPromotionMessages","FacebookNativeAds"

            };
        PlayFabClientAPI.GetTitleData(request, GetTitleDataResult,
            (error) =>
            {
                Debug.LogError("Got error getting Regular Title Data:");
                PlayFabFailedCalllBack(error);
            });
    }
    private void GetTitleDataResult(GetTitleDataResult result)
    {
        // Each returned key is matched by name in its own if block, so the order in which keys
        // arrive does not matter.
        foreach (KeyValuePair<string, string> sharedGroupKVP in result.Data)
        {

            Debug.Log(sharedGroupKVP.Key + "  " + sharedGroupKVP.Value);

            if (sharedGroupKVP.Key == "UnityAdsPercentage_Interstitial")
            {
                float popupShowAdPersentage = float.Parse(sharedGroupKVP.Value);

            }
            if (sharedGroupKVP.Key == "UnityAdsPercentage_RewardVideo")
            {
                float rewardVideoShowAdPersentage = float.Parse(sharedGroupKVP.Value);
            }
            if (sharedGroupKVP.Key == "UnityAdsFirstCountryCode")
            {
                // The value is a '.'-separated list; for example "US.GB" adds "US" and "GB".
                string[] unityAdsFirstCountrys = sharedGroupKVP.Value.Split('.');
                foreach (string countryCode in unityAdsFirstCountrys)
                {
                    Debug.Log("UnityAdsFirst countryCode" + countryCode);
                    unityAdsFirstList.Add(countryCode);
                }
             
            }
            

            if(sharedGroupKVP.Key == "CommonPromotionMessages")
            {
                // The common promotion JSON is parsed and forwarded to PromotionGameManager.
                DealCommonPromotionMessages(sharedGroupKVP.Value);              
            }
            if (sharedGroupKVP.Key == "HighlyPromotionMessages")
            {
                // The highly promotion JSON also sets showInterval and the start-up recommendation
                // flag.
                DealHighlyPromotionMessages(sharedGroupKVP.Value);
            }
            if (sharedGroupKVP.Key == "FacebookNativeAds")
            {               
            }

        }
    }

    /// <summary>
    /// 获取 自身接入PlayFab 的信息。
    /// </summary>
    /// <param name="playFabId"></param>
    public void GetPlayerProfileInfo(string playFabId, Action<bool, GetPlayerProfileResult> callBack = null)
    {
        // Only the display name and locations are requested, so the other profile fields in the
        // reply stay unset.
        GetPlayerProfileRequest profileRequest = new GetPlayerProfileRequest();
        profileRequest.PlayFabId = playFabId;
        profileRequest.ProfileConstraints = new PlayerProfileViewConstraints();
        profileRequest.ProfileConstraints.ShowDisplayName = true;
        profileRequest.ProfileConstraints.ShowLocations = true;
     
        // The optional callback runs before the internal handler, so a caller sees the raw result
        // before the name and country side effects happen. On error it receives false and null.
        PlayFabClientAPI.GetPlayerProfile(profileRequest, (result) =>
        {
            if (callBack != null)
            {
                callBack(true, result);
            }
            GetPlayerProfileResult(result);
        }, (error) =>
        {
            if (callBack != null)
            {
                callBack(false, null);
            }
            PlayFabFailedCalllBack(error);
        }, null, null);

    }

    /// <summary>
    /// 获取玩家信息 返回
    /// </summary>
    /// <param name="result"></param>
    private void GetPlayerProfileResult(GetPlayerProfileResult result)
    {
        Debug.Log("The player's profile Created date is: " + result.PlayerProfile.Created + " ");
        Debug.Log("The player's profile Locations Count is: " + result.PlayerProfile.Locations.Count + " ");

        // Only the first location is used for the country code.
        if (result.PlayerProfile.Locations.Count > 0)
        { 
            Debug.Log("The player's profile CountryCode is: " + result.PlayerProfile.Locations[0].CountryCode+ " ");
        }

        // Only the logged-in player's own profile updates self state; profiles of other ids
        // fetched through this method are just logged and passed to the callback.
        if (result.PlayerProfile.PlayerId == _loginResult.PlayFabId)
        {
            string countryCode = "UnKnown";

            if (result.PlayerProfile.Locations.Count > 0)
            {
                // The country is stored and announced only when the first location carries a code;
                // otherwise the local "UnKnown" is discarded and nothing is saved.
                if (result.PlayerProfile.Locations[0].CountryCode != null)
                {
                    countryCode = result.PlayerProfile.Locations[0].CountryCode.ToString();

                    ArchiveData.GetInstance().SetSelfCountryCode(countryCode);

                    EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelfInfoChanged");
                }
            }


            // A name counts as real only if it is non-null, longer than 3 characters and not equal
            // to the player id; anything else falls through to generating a default name.
            if (result.PlayerProfile.DisplayName != null && result.PlayerProfile.DisplayName.Length > 3 && result.PlayerProfile.DisplayName != result.PlayerProfile.PlayerId)
            {
                selfDisPlayName = result.PlayerProfile.DisplayName;
                SetSelfName(selfDisPlayName);
            }
            
             
            else
            {

                // Range with int bounds excludes the maximum, so this gives 1000 to 9999, for
                // example "Player4821".
                string defaultName = "Player" + string.Format("{0}", UnityEngine.Random.Range(1000, 10000).ToString());

                // isMust forces the upload even when the generated name already equals
                // selfDisPlayName.
                UpdateDisplayName(defaultName, true);

                // Passing true uploads the head index even when the archive already holds one, so
                // an account without a name also gets its head index written to the cloud.
                GetHeadIconIndex(true);
            }
        }

      
    }


    /// <summary>
    /// 获取玩家云端存储Ux数据 (公开数据)
    /// </summary>
    public void ClientGetUserPublisherData(string playFabId, Action<bool, GetUserDataResult> callBack)
    {
        // callBack is invoked without a null check, so callers must always pass one. On error it
        // gets false and null before the error is logged.
        PlayFabClientAPI.GetUserPublisherData(new GetUserDataRequest() { PlayFabId = playFabId },
            (ret) =>
            {

                callBack(true, ret);
            }, (error) =>
            {
                Debug.Log("Got error getting Regular Publisher Data:");
                callBack(false, null);
                PlayFabFailedCalllBack(error);
            }, null, null);
    }

    /// <summary>
    /// 更新公开存储数据
    /// </summary>
    public void UpdateUserPublisherData_Client(string key, string value)
    {
        // Writes before login are dropped silently.
        if (IsLoginedPlayFab == false)
            return;

        // One key per request with Public permission, which is what lets
        // GetLeaderBoardItemHeadIndex read another player's HeadSpriteIndex.
        PlayFabClientAPI.UpdateUserPublisherData(new UpdateUserDataRequest()
        {
            Data = new Dictionary<string, string>() {
            {key, value},
        },
            Permission = UserDataPermission.Public
        },
            UpdateUserPublisherDataResult, (error) =>
            {
                Debug.Log("Error setting Regular User Publisher Data");
                PlayFabFailedCalllBack(error);
            }, null, null);
    }

    private void UpdateUserPublisherDataResult(UpdateUserDataResult result)
    {
        // Any successful publisher write, including a head index change, records the archive's
        // local saved version as the version now held in the cloud.
        instance.playfabDataSavedVersion = ArchiveData.GetInstance().GetLocalSavedVersion();
        Debug.Log("Complete setting Regular User Publisher Data");
    }
    #endregion

    #region Leadboard Infos
    /// <summary>
    /// 获取 玩家headshot 世界 排行榜数据
    /// </summary>
    /// <returns></returns>
    public List<PlayFabPlayerInfo> GetHeadShotLeadboardInfoList()
    {
        // Returns a new list, so callers may change it freely; order follows Dictionary
        // enumeration, which is not guaranteed to be rank order.
        return new List<PlayFabPlayerInfo>(_globalHeadShotLeaderBoardInfos.Values);
    }
    /// <summary>
    /// 获取 玩家击杀 世界 排行榜数据
    /// </summary>
    /// <returns></returns>
    public List<PlayFabPlayerInfo> GetKillLeadboardInfoList()
    {
        // Same copying rule as the headshot list.
        return new List<PlayFabPlayerInfo>(_globalKillLeaderBoardInfos.Values);
    }

    /// <summary>
    /// 获取 自己 headshot 排行信息
    /// </summary>
    /// <returns></returns>
    public PlayFabPlayerInfo GetSelfHeadShotRankInfo()
    {
        // Null until the around-player query or a full headshot download has found this player.
        return _selfHeadShotRankInfo;
    }

    /// <summary>
    /// 获取 自己 击杀 排行信息
    /// </summary>
    /// <returns></returns>
    public PlayFabPlayerInfo GetSelfKillRankInfo()
    {
        return _selfKillRankInfo;
    }

    /// <summary>
    /// 获取 自己 PlayfabId
    /// </summary>
    /// <returns></returns>
    public string GetSelfPlayFabId()
    {
        // When not logged in this returns the four-letter string "null", not a null reference.
        if (_loginResult != null && _loginResult.PlayFabId != null && _loginResult.PlayFabId != string.Empty)
            return _loginResult.PlayFabId;

        return "null";
    }


    /// <summary>
    /// Clears only the cached rows; self rank info and download flags are untouched, and the next
    /// download refills the dictionary.
    /// </summary>
    public void ClearLeaderBoardInfo(LeaderBoardType lbt)
    {
        switch (lbt)
        {
            case LeaderBoardType.HeadShot:
                _globalHeadShotLeaderBoardInfos.Clear();

                break;

            case LeaderBoardType.Kill:
                _globalKillLeaderBoardInfos.Clear();

                break;
        }
    }

    /// <summary>
    /// 下载 页面交互的时候 下载数据到界面
    /// </summary>
    public void DownloadGlobalLeaderBoard()
    {
        // The in-progress flag is raised before the request and cleared only when the result is
        // handled.
        isDownLoadingGlobalHeadShotLeaderBoard = true;
        GetLeaderboard(_globardHeadShotLeaderBoardName);
    }
    /// <summary>
    /// 下载 击杀 排行榜
    /// </summary>
    public void DownloadGlobalKillLeaderBoard()
    {
        isDownLoadingGlobalKillLeaderBoard = true;
        GetLeaderboard(_globardKillLeaderBoardName);
    }

    /// <summary>
    /// 更新 headshot 排行榜， 
    /// </summary>
    private void UpdateHeadShotLeaderBoard()
    {
        // Only marks the board as stale; no download starts here.
        isNeedDownLoadGlobaHeadShotLeaderboard = true;
    }

    private void UpdatKillLeaderBoard()
    {
        isNeedDownLoadGlobaKillLeaderboard = true;
    }

    /// <summary>
    /// 没有局 不能调用。
    /// </summary>
    public void UpdateCurrentGameLeaderboard(Int32 num = 0, bool isHeadShoot = false)
    {
        // num is a delta. It is added to the archived total, and the new total is uploaded as an
        // absolute value. For example, 40 stored kills plus num 3 saves 43 and sends 43. The
        // default num 0 re-uploads the current total.
        if (isHeadShoot)
        {
            num = ArchiveData.GetInstance().GetHeadshotNum() + num;
            ArchiveData.GetInstance().SetHeadshotNum(num);

            //headshot 数据
            UpdatePlayerStatistics(num, _globardHeadShotLeaderBoardName);
        }
        else
        {
            num = ArchiveData.GetInstance().GetKillNum() + num;
            ArchiveData.GetInstance().SetKillNum(num);
            //击杀 数据
            UpdatePlayerStatistics(num, _globardKillLeaderBoardName);
        }
    }

    private void GetSelfPlubishData()
    {
        // On failure nothing is set, so isFirstDownDownData stays false.
        ClientGetUserPublisherData(_loginResult.PlayFabId, (isSuccess, dataResult) =>
        {
            if (isSuccess)
            {
                Debug.Log("ClientGetUserPublisherData   success");
                isFirstDownDownData = true;  //两秒刷新存储 标识

                // The whole result object goes to GamePlayData; this class does not read the saved
                // keys itself.
                GamePlayData.DealPlayFabSavedData(dataResult);
            }
        });
    }

    /// <summary>
    /// 获取 玩家头像ID 通过PlayFabID
    /// </summary>
    /// <param name="playFabId"></param>
    private void GetLeaderBoardItemHeadIndex(string playFabId,PlayFabPlayerInfo pfi)
    {
        // 获取头像信息

        ClientGetUserPublisherData(playFabId, (isSuccess, dataResult) =>
        {
            // One publisher-data request is made per leaderboard row, so a 100-row board can
            // trigger up to 100 of these requests.
            if (isSuccess)
            {
                if (dataResult.Data.ContainsKey("HeadSpriteIndex"))
                {

                    int index = -1;
                    // Values that are not integers are ignored. pfi is the same object stored in
                    // the leaderboard dictionary, so the new index shows up in later list copies
                    // without re-adding the row.
                    if (Int32.TryParse(dataResult.Data["HeadSpriteIndex"].Value, out index))
                    {
                        pfi.displayHeadIndex = index;
                        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnPlayFabHeadDownloadSuccess", playFabId, index);
                    }
                }
                else
                    Debug.Log("Null");
            }

        });
    }

    public string GetSelfDisPlayName()
    {
        // The cloud name is preferred; the archived name fills in only while no name has been set
        // this session, and it is then cached in the field.
        selfDisPlayName = selfDisPlayName == string.Empty ? ArchiveData.GetInstance().GetSelfName() : selfDisPlayName;

        return selfDisPlayName;
    }

    private void SetSelfName(string name)
    {
        // The field, the archive and listeners are updated together so they never disagree after a
        // rename.
        selfDisPlayName = name;
        ArchiveData.GetInstance().SetSelfName(name);

        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelfInfoChanged");

    }

    public Int32 GetHeadIconIndex(bool isUpdateNum = false)
    {
        // The archive is the source of truth; an index below 1 means none has been chosen yet.
        _headIconIndex = ArchiveData.GetInstance().GetSelfHeadSpriteIndex();

        if (_headIconIndex < 1)
        {
            // The upper bound is exclusive, so with 12 head sprites this picks 1 to 12. A fresh
            // pick is always uploaded so other players see it.
            _headIconIndex = UnityEngine.Random.Range(1, ResourceManager.GetInstance().GetHeadSprites().Count + 1);
            isUpdateNum = true;
        }

        if (isUpdateNum)
        {
            ChangeHeadIconIndex(_headIconIndex);
        }

        return _headIconIndex;
    }

    public void ChangeHeadIconIndex(Int32 index)
    {
        // The cloud write is skipped before login, but the archive update and the event below
        // still happen.
        UpdateUserPublisherData_Client("HeadSpriteIndex", index.ToString());
        ArchiveData.GetInstance().SetSelfHeadSpriteIndex(index);
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelfInfoChanged");
    }

    /// <summary>
    /// 获取自己的 playfab排行榜 数据
    /// </summary>
    public void GetLeaderboardForUserCharacters(string statisticName)
    {
        // MaxResultsCount 1 with this player's id returns only their own row, or an empty list if
        // they have no score on that board.
        PlayFabClientAPI.GetLeaderboardAroundPlayer(new GetLeaderboardAroundPlayerRequest()
        {
            MaxResultsCount = 1,
            PlayFabId = _loginResult.PlayFabId,
            StatisticName = statisticName,
        },
            (result) =>
            {
                if(result.Leaderboard.Count > 0 )
                {
                    PlayFabPlayerInfo info = new PlayFabPlayerInfo();
                    // Names shorter than 3 characters are shown as the PlayFab id.
                    info.displayName = GetSelfDisPlayName().Length < 3 ? _loginResult.PlayFabId : GetSelfDisPlayName();
                    // Position is zero-based, so Position 0 becomes rank 1.
                    info._rank = result.Leaderboard[0].Position + 1;
                    info.playFabId = _loginResult.PlayFabId;
                    info._maxRankItemCount = result.Leaderboard[0].StatValue;

                    // Only the current boards store a self rank info; the old boards just feed the
                    // counters below.
                    if (statisticName == _globardHeadShotLeaderBoardName)
                    {
                        _selfHeadShotRankInfo = info;
                    }
                    else if (statisticName == _globardKillLeaderBoardName)
                    {
                        _selfKillRankInfo = info;
                    }
                    // 合并 第一版以及第二版的 老数据
                    if (statisticName == _fristGlobardHeadShotLeaderBoardName)
                    {
                        // Each old board calls the merge after storing its value, so whichever of
                        // the four replies arrives last performs the merge.
                        firstLeaderboardHeadshotNum = result.Leaderboard[0].StatValue;
                        UpdateOldPlayerLeaderboardNum();
                    }
                    if (statisticName == _fristGlobardKillLeaderBoardName)
                    {
                        firstLeaderboardKillNum = result.Leaderboard[0].StatValue;
                        UpdateOldPlayerLeaderboardNum();
                    }
                    if (statisticName == _secondGlobardHeadShotLeaderBoardName)
                    {
                        secondLeaderboardHeadshotNum = result.Leaderboard[0].StatValue;
                        UpdateOldPlayerLeaderboardNum();
                    }
                    if (statisticName == _secondGlobardKillLeaderBoardName)
                    {
                        secondLeaderboardKillNum = result.Leaderboard[0].StatValue;
                        UpdateOldPlayerLeaderboardNum();
                    }


                    // Raised for every board that returned a row, old boards included.
                    EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelfInfoChanged");
                }
                else
                {
                    if (statisticName == _fristGlobardHeadShotLeaderBoardName)
                    {
                        // No row on an old board counts as 0, so the merge can still go ahead.
                        firstLeaderboardHeadshotNum = 0;
                        UpdateOldPlayerLeaderboardNum();
                    }
                    if (statisticName == _fristGlobardKillLeaderBoardName)
                    {
                        firstLeaderboardKillNum = 0;
                        UpdateOldPlayerLeaderboardNum();
                    }
                    if (statisticName == _secondGlobardHeadShotLeaderBoardName)
                    {
                        secondLeaderboardHeadshotNum = 0;
                        UpdateOldPlayerLeaderboardNum();
                    }
                    if (statisticName == _secondGlobardKillLeaderBoardName)
                    {
                        secondLeaderboardKillNum = 0;
                        UpdateOldPlayerLeaderboardNum();
                    }
                }
              
            },
            (error) =>
            {
                // On error the counter for that board stays -1, so the merge does not happen this
                // session, and because the archive flag stays 0 the old boards are queried again
                // at the next login.
                Debug.LogError(error.GenerateErrorReport());
                PlayFabFailedCalllBack(error);
            }, null, null);
    }


    /// <summary>
    /// 合并 第一版以及第二版的 老数据
    /// </summary>
    private void UpdateOldPlayerLeaderboardNum()
    {
        // Runs only once all four counters are known. For example, first-board headshots 12 and
        // second-board headshots 30 upload and archive 42. The archive totals are overwritten with
        // the merged sums, and setting the flag to 1 stops PlayFabLoginResult from querying the
        // old boards again.
        if(firstLeaderboardKillNum != -1 && firstLeaderboardHeadshotNum != -1 && secondLeaderboardKillNum != -1 && secondLeaderboardHeadshotNum != -1)
        {
            UpdatePlayerStatistics(firstLeaderboardHeadshotNum + secondLeaderboardHeadshotNum, _globardHeadShotLeaderBoardName);
            UpdatePlayerStatistics(firstLeaderboardKillNum + secondLeaderboardKillNum, _globardKillLeaderBoardName);

            ArchiveData.GetInstance().SetIsNeedDownLoadLeaderboard(1);

            ArchiveData.GetInstance().SetHeadshotNum(firstLeaderboardHeadshotNum + secondLeaderboardHeadshotNum);
            ArchiveData.GetInstance().SetKillNum(firstLeaderboardKillNum + secondLeaderboardKillNum);

            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnSelfInfoChanged");
            // The merged totals are saved to the cloud once they are in the archive.
            GamePlayData.SaveCloudData();
        }
    }



    /// <summary>
    /// 获取 指定 排行榜 的信息
    /// </summary>
    /// <param name="statisticName"></param>
    private void GetLeaderboard(string statisticName)
    {
        // Asks for the top maxDownloadNum (100) rows, with location, avatar URL and display name,
        // so each row can show a country and a picture.
        GetLeaderboardRequest request = new GetLeaderboardRequest()
        {
            MaxResultsCount = maxDownloadNum,
            ProfileConstraints = new PlayerProfileViewConstraints()
            {
                ShowLocations = true,
                ShowAvatarUrl = true,
                ShowDisplayName = true
            },
            StatisticName = statisticName
        };

        Debug.Log(statisticName);
        PlayFabClientAPI.GetLeaderboard(request,
            (result) =>
            {
                // statisticName is captured by the lambda, so the reply is routed to the right
                // dictionary.
                Debug.Log(statisticName);
                GetPlayerLeaderBoardResult(result, statisticName);
            },
            PlayFabFailedCalllBack, null, null);
    }

    /// <summary>
    /// 获取指定 排行榜 成功 dataCallBack
    /// </summary>
    /// <param name="result"> 结果</param>
    private void GetPlayerLeaderBoardResult(GetLeaderboardResult result, string statistciName)
    {
        // The flags are cleared before the rows are parsed, so listeners that check them during
        // the event below see the download as finished.
        if (statistciName == _globardHeadShotLeaderBoardName)
        {
            isDownLoadingGlobalHeadShotLeaderBoard = false;
            isNeedDownLoadGlobaHeadShotLeaderboard = false;
        }
        else if (statistciName == _globardKillLeaderBoardName)
        {
            isDownLoadingGlobalKillLeaderBoard = false;
            isNeedDownLoadGlobaKillLeaderboard = false;
        }
        Debug.Log(" statistciName   " + statistciName +  " Leaderboard Count "+ result.Leaderboard.Count);
        foreach (var item in result.Leaderboard)
        {

            Debug.Log("  AvatarUrl " + item.Profile.AvatarUrl +
                "  DisplayName  " + item.DisplayName +
                "  PlayFabId    " + item.PlayFabId +
                "  Position     " + item.Position +
                "  StatValue    " + item.StatValue +
                "  Locations    " + item.Profile.Locations.Count);

            PlayFabPlayerInfo pfi = new PlayFabPlayerInfo();
            pfi.playFabId = item.PlayFabId;
            // An empty or null display name falls back to the PlayFab id.
            pfi.displayName = item.DisplayName == null || item.DisplayName == string.Empty ? item.PlayFabId : item.DisplayName;
            // A row with no locations gets "UnKnown" as its country.
            pfi.countryCode = item.Profile.Locations.Count > 0 ? item.Profile.Locations[0].CountryCode.ToString() : "UnKnown";

            // Zero-based Position becomes a one-based rank, as in the around-player query.
            pfi._rank = item.Position + 1;
            pfi._maxRankItemCount = item.StatValue;


            if (statistciName == _globardHeadShotLeaderBoardName)
            {
                // rank < 101 keeps positions 1 to 100. ContainsKey keeps the first stored row for
                // a player, so re-downloading without ClearLeaderBoardInfo leaves existing rows
                // with their old rank and value.
                if (!_globalHeadShotLeaderBoardInfos.ContainsKey(pfi.playFabId) && pfi._rank < 101)
                {
                    _globalHeadShotLeaderBoardInfos.Add(pfi.playFabId, pfi);
                }

                // The player's own row from the full board replaces the one-row around-player
                // result.
                if (pfi.playFabId == _loginResult.PlayFabId)
                {
                    _selfHeadShotRankInfo = pfi;

                }

            }
            else if (statistciName == _globardKillLeaderBoardName)
            {
                if (!_globalKillLeaderBoardInfos.ContainsKey(pfi.playFabId) && pfi._rank < 101)
                {
                    _globalKillLeaderBoardInfos.Add(pfi.playFabId, pfi);
                }

                if (pfi.playFabId == _loginResult.PlayFabId)
                {
                    _selfKillRankInfo = pfi;
                }
            }
            // URLs of 5 characters or fewer count as no avatar.
            if (item.Profile.AvatarUrl != null && item.Profile.AvatarUrl.Length > 5)
            {

                StartCoroutine(LoadImgFromInternet(item.PlayFabId, item.Profile.AvatarUrl));
            }

            //获取 索引头像信息
            GetLeaderBoardItemHeadIndex(item.PlayFabId, pfi);
        }
        // Raised once all rows are stored but before avatars and head indexes arrive; those raise
        // their own events later.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnPlayFabLeaderBoardChanged");
    }



    /// <summary>
    /// 从服务器 下载图片
    /// </summary>
    /// <param name="avatUrl"></param>
    /// <returns></returns>
    IEnumerator LoadImgFromInternet(string playFabId, string avatUrl)
    {
        WWW www = new WWW(avatUrl);
        yield return www;

        // A null or empty error means the download succeeded.
        if (www.error == null || www.error == string.Empty)
        {
            PlayFabPlayerInfo pFabPlayerInfo = null;

            // The headshot dictionary is checked first, so a player on both boards gets the sprite
            // only on the headshot entry.
            if (_globalHeadShotLeaderBoardInfos.ContainsKey(playFabId))
            {
                pFabPlayerInfo = _globalHeadShotLeaderBoardInfos[playFabId];
                pFabPlayerInfo.playerHeadSprite = GameUtility.TextureToSprite(www.texture);
            }
            else if (_globalKillLeaderBoardInfos.ContainsKey(playFabId))
            {
                pFabPlayerInfo = _globalKillLeaderBoardInfos[playFabId];
                pFabPlayerInfo.playerHeadSprite = GameUtility.TextureToSprite(www.texture);
            }

            // No event is raised when the player is on neither board, for example after
            // ClearLeaderBoardInfo emptied it mid-download.
            if (pFabPlayerInfo != null)
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnLeaderboardPlayerInfoChanged", pFabPlayerInfo);

            if (playFabId == _loginResult.PlayFabId)// 如果是自己
            {

            }
        }
        // Disposed whether or not the download succeeded.
        www.Dispose();
    }


    /// <summary>
    /// 更新 排行榜数字
    /// </summary>
    /// <param name="updateValue"></param>
    private void UpdatePlayerStatistics(Int32 updateValue, string targetLeaderboardName)
    {
        // Uploads before login are logged and dropped.
        if (!IsLoginedPlayFab)
        {
            Debug.LogError(" Not LoginedPlayFab ");
            return;
        }

        List<StatisticUpdate> updatedStatics = new List<StatisticUpdate>();

        StatisticUpdate sr = new StatisticUpdate();
        sr.StatisticName = targetLeaderboardName;
        // Always the absolute total for the player, not an increment.
        sr.Value = updateValue;
        updatedStatics.Add(sr);

        Debug.Log("UpdatePlayerStatistics    " + targetLeaderboardName);

        if (updatedStatics.Count > 0)
        {
            PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest()
            {
                Statistics = updatedStatics
            },
            (result) =>
            {
                Debug.Log("Complete");
            },
            (error) =>
            {
                Debug.LogError(error.GenerateErrorReport());
                PlayFabFailedCalllBack(error);

            }, null, null);
        }
    }

    #endregion

    #region Event Manager
    /// <summary>
    /// Public entry point; it forwards the event name unchanged.
    /// </summary>
    public void TriggerCustomEvent(string analystics)
    {
        TriggerPlayfabCustomEvent(analystics);
    }

    private void TriggerPlayfabCustomEvent(string analytics)
    {
        // Nothing is sent from the Windows editor or before login, so those events are lost rather
        // than queued.
        if (Application.platform == RuntimePlatform.WindowsEditor || IsLoginedPlayFab == false)
            return;

        Debug.Log("WritePlayerEvent " + analytics);

        WriteTitleEventRequest twr = new WriteTitleEventRequest();
        twr.EventName = analytics;
        PlayFabClientAPI.WriteTitleEvent(twr,
            (resut) =>
            {
                Debug.Log(resut.EventId);
            },

            (error) =>
            {
                Debug.LogError("Got error Write Player Event  Title Data:");
                PlayFabFailedCalllBack(error);
            });
    }

    #endregion


    /// <summary>
    /// 更新玩家名字
    /// </summary>
    /// <param name="name"></param>
    public void UpdateDisplayName(string name, bool isMust = false)
    {

        // Nothing happens when the name is unchanged, unless isMust forces the update.
        if (selfDisPlayName != name || isMust)
        {
            // The name is normalised before saving. Empty becomes "Guest", 1 or 2 characters are
            // padded with three spaces ("Al" becomes "Al   "), more than 24 are cut to the first
            // 24, and anything else is kept as is.
            string tempName = name.Length < 1 ? "Guest" : name.Length < 3 ? name + "   " : name.Length > 24 ? name.Substring(0, 24) : name;
            // The name is set locally first, so the UI updates before the server answers; if the
            // server rejects it, the local name stays as tempName.
            SetSelfName(tempName);

            Debug.LogError(tempName);

            UpdateUserTitleDisplayNameRequest updateuserRequest = new UpdateUserTitleDisplayNameRequest();
            updateuserRequest.DisplayName = tempName;

            PlayFabClientAPI.UpdateUserTitleDisplayName(updateuserRequest, (resultCallback) =>
            {
                Debug.Log("Update DisPlayName Success   " + resultCallback.DisplayName);
                // The name the server echoes back replaces the local one.
                selfDisPlayName = resultCallback.DisplayName;
                SetSelfName(selfDisPlayName);
            }, PlayFabFailedCalllBack);
        }
    }

    // / 购买验证 
    public void ValidateGooglePlayPurchase(PurchaseEventArgs purchase, Action<bool> _validateCallBack)
    {
        // Without a receipt, the callback gets false and no request is sent.
        if (purchase.purchasedProduct.hasReceipt)
        {
            Debug.Log("ValidateGooglePlayPurchase " + purchase.purchasedProduct.receipt);


            ValidateGooglePlayPurchaseRequest request = new ValidateGooglePlayPurchaseRequest();
            // The receipt is parsed in three stages. The outer JSON's "Payload" is itself a JSON
            // string holding "signature" and "json", and that "json" string in turn holds
            // "orderId".
            PlayFab.Json.JsonObject jsonObject = (PlayFabSimpleJson.DeserializeObject<PlayFab.Json.JsonObject>(purchase.purchasedProduct.receipt));
            string json = jsonObject["Payload"].ToString();

            PlayFab.Json.JsonObject jsonObject2 = (PlayFabSimpleJson.DeserializeObject<PlayFab.Json.JsonObject>(json));

            request.Signature = jsonObject2["signature"].ToString();

            request.ReceiptJson = jsonObject2["json"].ToString();

            PlayFab.Json.JsonObject jsonObject3 = (PlayFabSimpleJson.DeserializeObject<PlayFab.Json.JsonObject>(request.ReceiptJson));

            string orderId = jsonObject3["orderId"].ToString();

            // The order id is stored before validation, so it holds the latest attempted order
            // even if validation then fails.
            purchaseOrderId = orderId;
            PlayFabClientAPI.ValidateGooglePlayPurchase(request, (reslut) =>
            {
                Debug.Log("Purchase Success");

                // The callback is optional here, unlike in ClientGetUserPublisherData.
                if (_validateCallBack != null)
                {
                    _validateCallBack(true);
                }

            }, (error) =>
            {
                if (_validateCallBack != null)
                {
                    _validateCallBack(false);
                }
                Debug.Log("Purchase Error");

                PlayFabFailedCalllBack(error);
            }, null, null);
        }
        else
        {
            if (_validateCallBack != null)
            {
                _validateCallBack(false);
            }
            Debug.LogError("No Purchase Receipt");
        }

    }

    IEnumerator DelayTimeCallBack(float time, Action callBack)
    {
        // Waits scaled game time, then calls callBack, which must not be null.
        yield return new WaitForSeconds(time);

        callBack();
    }

    #region GooglePlayAdRecommended 广推
    /// <summary>
    /// 初始化 广推数据
    /// </summary>
    /// <param name="message">广推数据</param>
    void InitAdHighlyRecommented(string message)
    {
        // Expects an object with ShowInterval, IsStartRecommented and an AdContent array.
        PlayFab.Json.JsonObject jsonObject = (PlayFabSimpleJson.DeserializeObject<PlayFab.Json.JsonObject>(message));


        showInterval = int.Parse(jsonObject["ShowInterval"].ToString());

        int isStartRecommented =  int.Parse(jsonObject["IsStartRecommented"].ToString());
        Debug.Log("Load Data   " + isStartRecommented);
        // Any value above 0 turns on the start-up recommendation.
        LoadingOnces.Instance.isFirstAppShowHighRecommented = isStartRecommented > 0;
        isHighlyRecommentedDataAlreadyDownload = true;

        // Each array element is re-serialised to text and parsed again as its own object.
        PlayFab.Json.JsonArray jsonStrArray = (PlayFab.Json.JsonArray)jsonObject["AdContent"];


        foreach (var item in jsonStrArray)
        {

            PlayFab.Json.JsonObject jsonItem = (PlayFabSimpleJson.DeserializeObject<PlayFab.Json.JsonObject>(item.ToString()));

           
            string recommentedPackageName = jsonItem["RecommentedPackageName"].ToString();

            string imgUrl = jsonItem["ImageUrl"].ToString();

            AdHighlyRecommentedMessage ahdm = new AdHighlyRecommentedMessage();
            ahdm.imageUrl = imgUrl;
            ahdm.recommentedPackageName = recommentedPackageName;

            // The stored version is read before it is overwritten below, so each message keeps the
            // previous version for LoadImageImageFromInternet to compare.
            ahdm.oldItemVersion = PlayerPrefs.GetInt(recommentedPackageName + ".Version", 0);

            // 云上的版本号
            if (ahdm.imageUrl.Contains("http"))
            {
                adHighRecommentedMessageList.Add(ahdm);
            }

            int itemVersion = int.Parse(jsonItem["AdItemVerison"].ToString());

            // The version is saved for every item, including those whose URL was skipped.
            PlayerPrefs.SetInt(recommentedPackageName + ".Version", itemVersion);


        }


        //下载首个图片
        if (adHighRecommentedMessageList.Count > 0)
        {
            // Only the first listed image is downloaded.
            StartCoroutine(LoadImageImageFromInternet(adHighRecommentedMessageList[0]));

        }

        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_HighlyRecommentedData_DownLoad");
    }
    /// <summary>
    /// 从服务器 下载图片
    /// </summary>
    /// <param name="adh">广推数据</param>
    /// <returns></returns>
    IEnumerator LoadImageImageFromInternet(AdHighlyRecommentedMessage adh)
    {
        bool isLoadFromLocalData = false;
        bool isVersionChanged = false;
        // 本地保存的 老版本号

        string recommentedName = adh.recommentedPackageName;
        int oldVersion = adh.oldItemVersion;
        string url = adh.imageUrl;

        // Reads the version InitAdHighlyRecommented has just saved. For example, an old version 2
        // and a new version 3 mark the image as changed and force a server download.
        int downLoadVersion = PlayerPrefs.GetInt(recommentedName + ".Version", 0);

        isVersionChanged = oldVersion < downLoadVersion;

        // 获取图片后缀， 取 url 路径的扩展名
        string _suffix = System.IO.Path.GetExtension(url.Split('?', '#')[0]).TrimStart('.');

        // The placeholder is filled with the package name, giving for example "<package>.png".
        string _name = "{0}." + _suffix;

        // The cached file is stored at Cache/HighlyRecommend/<extension>/<package>.<extension>
        // under persistentDataPath.
        string cachPath = Application.persistentDataPath + "/Cache/HighlyRecommend";

        // 如果 本地保存了原始 图片资源 并且没有 图片资源在这个过程中更新，


        if (isVersionChanged == false && System.IO.File.Exists(System.IO.Path.Combine(System.IO.Path.Combine(cachPath, _suffix), string.Format(_name, recommentedName))))
        {

            Debug.Log("Local Has Imgae, Not Load From Server");

            string dataPath = "file:///" + System.IO.Path.Combine(System.IO.Path.Combine(cachPath, _suffix), string.Format(_name, recommentedName));

            Debug.Log(dataPath);
            url = dataPath;
            isLoadFromLocalData = true;
        }


        WWW www = new WWW(url);
        yield return www;

        if (www.error == null || www.error == string.Empty)
        {
            isAdHighlyRecommentedImgDownLoadSuccess = true;

            // The sprite always goes to list item 0, which matches the only caller passing item 0.
            if (adHighRecommentedMessageList.Count > 0)
            {
                adHighRecommentedMessageList[0].imageSprite = GameUtility.TextureToSprite(www.texture);
            }
            // 只从服务器 获取 一次资源
            if (!isLoadFromLocalData)
            {
                // Only server downloads are written to disk; a local load is never rewritten.
                isLoadFromLocalData = true;


                if (!System.IO.Directory.Exists(System.IO.Path.Combine(cachPath, _suffix)))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(cachPath, _suffix));
                }

                //如果文件不存在， 保存图片到路径
                byte[] dataByte = www.bytes;//获取图片

                // Overwrites any older cached file for this package, which is how a version change
                // replaces the image.
                System.IO.File.WriteAllBytes(
                    System.IO.Path.Combine(System.IO.Path.Combine(cachPath, _suffix),
                    string.Format(_name, recommentedName)),
                    dataByte);   //保存

            }

        }
        else
        {
            Debug.LogError(www.error);
        }
        www.Dispose();
    }

    #endregion


    #region Download Common And Highly PromotionGameManager image And Datas
    /// <summary>
    /// 下载 Common PromotionGame image
    /// </summary>
    public void DownLoadCommonPromotionImageFromFileManagement(string playfabTextureName)
    {
        // Asks PlayFab for a CDN GET URL for the content key; PromotionGameManager then downloads
        // the image as a common promotion.
        GetContentDownloadUrlRequest getContentDownloadUrlRequest = new GetContentDownloadUrlRequest();
        getContentDownloadUrlRequest.Key = playfabTextureName;
        getContentDownloadUrlRequest.ThruCDN = true;
        getContentDownloadUrlRequest.HttpMethod = "GET";

        PlayFabClientAPI.GetContentDownloadUrl(getContentDownloadUrlRequest, (result) => {

            Debug.Log(result.URL);

            StartCoroutine(PromotionGameManager.instance.DowloadImageFromUrl(result.URL, playfabTextureName, PromotionType.Common));

        }, (error) => {
            // On failure, PromotionGameManager.DonwLoadCommonPromotionInfos is called before the
            // error is logged.
            PromotionGameManager.instance.DonwLoadCommonPromotionInfos();
            PlayFabFailedCalllBack(error);
        });
    }

    /// <summary>
    /// 下载 Highly PromotionGame image
    /// </summary>
    public void DownLoadHighlyPromotionImageFromFileManagement(string playfabTextureName)
    {
        // Same flow as the common download, but tagged as a highly promotion.
        GetContentDownloadUrlRequest getContentDownloadUrlRequest = new GetContentDownloadUrlRequest();
        getContentDownloadUrlRequest.Key = playfabTextureName;
        getContentDownloadUrlRequest.ThruCDN = true;
        getContentDownloadUrlRequest.HttpMethod = "GET";

        PlayFabClientAPI.GetContentDownloadUrl(getContentDownloadUrlRequest, (result) => {

            Debug.Log(result.URL);

            StartCoroutine(PromotionGameManager.instance.DowloadImageFromUrl(result.URL, playfabTextureName, PromotionType.Highly));

        }, (error) => {
            // On failure, PromotionGameManager.DonwLoadHighlyPromotionInfos is called before the
            // error is logged.
            PromotionGameManager.instance.DonwLoadHighlyPromotionInfos();
            PlayFabFailedCalllBack(error);
        });
    }

    void DealCommonPromotionMessages(string message)
    {
        Debug.Log(message);

        Dictionary<string, CommonPromotionGameInfo> commonPromotionGameDic = new Dictionary<string, CommonPromotionGameInfo>();
        //解析 数据

        PlayFab.Json.JsonObject jsonObject = (PlayFabSimpleJson.DeserializeObject<PlayFab.Json.JsonObject>(message));

        PlayFab.Json.JsonArray jsonArray = (PlayFab.Json.JsonArray)jsonObject["AdContent"];
        // Weight follows array order, so the first entry gets 0, the next 1, and so on.
        int weight = 0;
        foreach (var item in jsonArray)
        {
            PlayFab.Json.JsonObject jsonItem = (PlayFabSimpleJson.DeserializeObject<PlayFab.Json.JsonObject>(item.ToString()));
            string gameName = jsonItem["GameName"].ToString();
            string gameTextureName = jsonItem["GameTextureName"].ToString();
            string gamePackageId = jsonItem["GamePackageId"].ToString();

            CommonPromotionGameInfo cpf = new CommonPromotionGameInfo();
            cpf.textureName = gameTextureName;
            cpf.commonGamePackageId = gamePackageId;
            cpf.gameName = gameName;
            cpf.showWeight = weight;

            // Keyed by package id, so a repeated package keeps its first entry.
            if (!commonPromotionGameDic.ContainsKey(cpf.commonGamePackageId))
            {
                commonPromotionGameDic.Add(cpf.commonGamePackageId, cpf);
            }
            weight++;
        }



        // PromotionGameManager receives the raw JSON with false for the common kind, not the
        // dictionary built above.
        PromotionGameManager.instance.ApplyJsonData(false, message);
    }


    void DealHighlyPromotionMessages(string message)
    {
        Dictionary<string, HighlyPromotionGameInfo> highlyPromotionGameDic = new Dictionary<string, HighlyPromotionGameInfo>();
        //解析 数据

        PlayFab.Json.JsonObject jsonObject = (PlayFabSimpleJson.DeserializeObject<PlayFab.Json.JsonObject>(message));



        // Sets the same interval and start-up flag as InitAdHighlyRecommented, so whichever runs
        // last wins.
        showInterval = int.Parse(jsonObject["ShowInterval"].ToString());

        int isStartRecommented =  int.Parse(jsonObject["IsStartRecommented"].ToString());
        Debug.Log("Load Data   " + isStartRecommented);
        LoadingOnces.Instance.isFirstAppShowHighRecommented = isStartRecommented > 0;
        isHighlyRecommentedDataAlreadyDownload = true;

        PlayFab.Json.JsonArray jsonArray = (PlayFab.Json.JsonArray)jsonObject["AdContent"];
        foreach (var item in jsonArray)
        {
            PlayFab.Json.JsonObject jsonItem = (PlayFabSimpleJson.DeserializeObject<PlayFab.Json.JsonObject>(item.ToString()));
            string gameName = jsonItem["GameName"].ToString();
            string gameTextureName = jsonItem["GameTextureName"].ToString();
            string gamePackageId = jsonItem["GamePackageId"].ToString();

            // Unlike the common list, the weight here comes from each entry's DisplayWeight rather
            // than from its position.
            int showWeight = int.Parse(jsonItem["DisplayWeight"].ToString());

            HighlyPromotionGameInfo cpf = new HighlyPromotionGameInfo();

            cpf.textureName = gameTextureName;
            cpf.highlyGamePackageId = gamePackageId;
            cpf.gameName = gameName;
            cpf.showWeight = showWeight;

            if (!highlyPromotionGameDic.ContainsKey(cpf.highlyGamePackageId))
            {
                highlyPromotionGameDic.Add(cpf.highlyGamePackageId, cpf);
            }
        }

        // Applied with true for the highly kind; the event below fires only after the data has
        // been applied.
        PromotionGameManager.instance.ApplyJsonData(true, message);
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_HighlyRecommentedData_DownLoad");
    }


    #endregion
}
