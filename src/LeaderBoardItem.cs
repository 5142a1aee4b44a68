/*
 * One row of the ranking list. Init stores a player entry and its 1-based rank, then draws the
 * rank, name, count, head and country flag. While the row is active, it listens for changed player
 * entries and finished head downloads, and it reacts only when the player id matches its stored
 * entry. Clear blanks only the texts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LeaderBoardItem : MonoBehaviour
{
    Text _rankNumTxt;
    Text _playerNameTxt;
    Text _rankItemCountTxt;

    Image _rankImg;
    Image _headImg;
    Image _countryImg;

    PlayFabPlayerInfo _playFabPlayerInfo;

    /// <summary>
    /// 1-based rank from LeaderBoard; values below 4 also get a rank image.
    /// </summary>
    private int _itemRank = 1;

    void Awake()
    {
        _rankNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Rank");
        _playerNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Name");
        _rankItemCountTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_KillNum");
        _rankImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Rank");
        _headImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Head");
        _countryImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Country");
    }

    public void Clear()
    {
        _rankNumTxt.text = string.Empty;
        _playerNameTxt.text = string.Empty;
        _rankItemCountTxt.text = string.Empty;
    }

    void OnEnable()
    {
        // Listeners exist only while the row is active, so hidden pooled rows ignore updates.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<PlayFabPlayerInfo>("On_OnLeaderboardPlayerInfoChanged", OnPlayerInfoChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string, int>("On_OnPlayFabHeadDownloadSuccess", OnPlayerHeadLoadSuccess);
    }

    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<PlayFabPlayerInfo>("On_OnLeaderboardPlayerInfoChanged", OnPlayerInfoChanged);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string, int>("On_OnPlayFabHeadDownloadSuccess", OnPlayerHeadLoadSuccess);
    }

    public void Init(PlayFabPlayerInfo pfpi,int _rank)
    {
        _itemRank = _rank;
        _playFabPlayerInfo = pfpi;
        UpdatePlayFabInfo();
    }

    /// <summary>
    /// The event carries a player id and a head sprite index. Only the head image changes, and only
    /// if this row holds that player.
    /// </summary>
    void OnPlayerHeadLoadSuccess(string playfabId,int index)
    {
        if (_playFabPlayerInfo != null && _playFabPlayerInfo.playFabId == playfabId)
        {
            _headImg.sprite = ResourceManager.GetInstance().GetHeadSprite(index);
        }
    }

    /// <summary>
    /// Replaces the stored entry but keeps the rank, then redraws the whole row.
    /// </summary>
    void OnPlayerInfoChanged(PlayFabPlayerInfo pfpi)
    {
        if (_playFabPlayerInfo != null && pfpi.playFabId == _playFabPlayerInfo.playFabId)
        {
            _playFabPlayerInfo = pfpi;
            UpdatePlayFabInfo();
        }
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    void UpdatePlayFabInfo()
    {
        _rankImg.enabled = false;
        // Ranks 1 to 3 get a rank image and higher ranks show text only. For example, rank 3 shows
        // the image and rank 4 does not; the number text is set in both cases.
        if (_itemRank < 4)
        {
            _rankImg.enabled = true;
            _rankImg.sprite = ResourceManager.GetInstance().GetLeaderBoardRankIMg(_itemRank);
        }
        _rankNumTxt.text = _itemRank + string.Empty;
        _playerNameTxt.text = _playFabPlayerInfo.displayName;
        _rankItemCountTxt.text = string.Empty + _playFabPlayerInfo._maxRankItemCount;
        _headImg.sprite = ResourceManager.GetInstance().GetHeadSprite(_playFabPlayerInfo.displayHeadIndex);
        string country = _playFabPlayerInfo.countryCode;
        // The flag shows only for country codes the resource manager lists; other codes hide it.
        if (ResourceManager.GetInstance().GetCountryCodeList().Contains(country))
        {
            _countryImg.enabled = true;
            _countryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(country);
        }
        else
        {
            _countryImg.enabled = false;
        }
    }

    void Update()
    {
    }
}
