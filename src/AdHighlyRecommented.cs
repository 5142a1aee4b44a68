using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lobby popup offering one of PromotionGameManager's highly recommended games, picked by showWeight.
/// </summary>
public class AdHighlyRecommented : MonoBehaviour
{
    [SerializeField] private RawImage _iconImg;
    [SerializeField] private Text _gameNameTxt;
    [SerializeField] private Button _installBtn;
    [SerializeField] private Button _closeBtn;

    private HighlyPromotionGameInfo _gameInfo;

    void Awake()
    {
        EventTriggerListener.OnClickAddListener(_installBtn, OnClickInstallBtn, true);
        EventTriggerListener.OnClickAddListener(_closeBtn, () => gameObject.SetActive(false), true);
    }

    /// <summary>
    /// The first showing of a launch always shows; later ones only on every showInterval-th played
    /// game, as PlayFab's title data sets it.
    /// </summary>
    public void CheckIsShowAdHighlyRecommented(bool isFirstShow)
    {
        List<HighlyPromotionGameInfo> games = PromotionGameManager.instance.HighlyPromotionGameInfoList;
        if (games.Count < 1 || (!isFirstShow && LoadingOnces.Instance.playTimes % PlayFabManager.instance.showInterval != 0))
        {
            return;
        }
        _gameInfo = games[MapLevelPlane.GetShowIndex(games)];
        _iconImg.texture = _gameInfo.highlyGameIconTexture;
        _gameNameTxt.text = _gameInfo.gameName;
        gameObject.SetActive(true);
    }

    void OnClickInstallBtn()
    {
        Application.OpenURL(PromotionGameConfig.gameStore + _gameInfo.highlyGamePackageId);
        gameObject.SetActive(false);
    }
}
