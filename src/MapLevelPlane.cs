/*
 * Shows the level grid for one map: a fixed set of level toggles created once, a lock panel with
 * star progress and two ways to unlock (purchase or reward video), and a promotion tile chosen by
 * weighted random pick. MapChoosePlane sets screenWidth and then activates this plane. OnEnable
 * lays out the middle content once for wide screens and, when the saved map choice has changed,
 * broadcasts it again and positions the map list. OnChooseMap then selects and colours the toggles
 * for the chosen map. Purchase and promotion listeners are added on enable and removed on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapLevelPlane : MonoBehaviour
{
    public static MapLevelPlane instance = null;

    private Transform _lockTipsPlane = null;                                //locked...tips
    private Image _silderFillAmount = null;
    private Text _starTxtFillAmountNum = null;
    private Button _unLockMapBtn, _watchBtn;

    private GameObject _levelTogglePrefab;
    private GridLayoutGroup _mapLevelGrid;
    private GridLayoutGroup _mapButtonGrid;
    private RectTransform _mapContent;
    private RectTransform _leftContent;

    public RawImage _recommentedImg;
    public Button _recommentedImgBtn;
    private bool _isChangedWidth = false;

    private HighlyPromotionGameInfo _gameInfo;

    /// <summary>
    /// Overwritten in Awake from GameConfig; it is the number of level toggles created.
    /// </summary>
    private int _eachMapLevel = 20;
    public List<MapChooseBtn> _mapList = new List<MapChooseBtn>();              //choose map
    private List<MapLevelToggle> _mapLevelList = new List<MapLevelToggle>();

    /// <summary>
    /// Only its absolute value enters the gap arithmetic in DealMiddleContent; the signed value is
    /// used for the final x position.
    /// </summary>
    public float middleLevelToRightPixelUnit = -35;                     //means content distance to right it's original distance
    /// <summary>
    /// Set by MapChoosePlane before each activation.
    /// </summary>
    public float screenWidth = 1334;                    //      real setialWidth
    /// <summary>
    /// Reference width; at or below it, no relayout happens.
    /// </summary>
    private float _initScreenWidth = 1334;                                      //initial screen width , use for math ...screenWidth

    /// <summary>
    /// Replaced on every enable by GameConst's map product id; purchase callbacks are matched
    /// against it.
    /// </summary>
    private string _unlockProductId = "com.map.unlock";
    /// <summary>
    /// Compared with the saved map name in OnEnable; a difference triggers the broadcast and list
    /// positioning.
    /// </summary>
    private string _oldChooseMapName = "null";
    /// <summary>
    /// Map captured when an unlock starts, so switching maps before the purchase or video finishes
    /// doesn't change which map gets unlocked.
    /// </summary>
    private string _buyMapName = string.Empty;

    /// <summary>
    /// Resolves children by name and builds the level toggles once; the toggle count is read from
    /// GameConfig before InstantiateMapLevelToggle uses it.
    /// </summary>
    void Awake()
    {
        instance = this;
        _eachMapLevel = GameConfig.eachMapLevelCount;
        _mapLevelGrid = GameUtility.FindDeepChild<GridLayoutGroup>(this.gameObject, "MapLevelGrid");
        _levelTogglePrefab = ResourceManager.GetInstance().GetMapLevelToggle();
        _mapButtonGrid = GameUtility.FindDeepChild<GridLayoutGroup>(this.gameObject, "MapGrid");

        _lockTipsPlane = GameUtility.FindDeepChild(this.gameObject, "LevelLockedTips");
        _silderFillAmount = GameUtility.FindDeepChild<Image>(_lockTipsPlane.gameObject, "Image_SilderFillAmount");
        _starTxtFillAmountNum = GameUtility.FindDeepChild<Text>(_lockTipsPlane.gameObject, "Text_FillAmount");
        _unLockMapBtn = GameUtility.FindDeepChild<Button>(_lockTipsPlane.gameObject, "Button_UnlockMap");
        _watchBtn = GameUtility.FindDeepChild<Button>(_lockTipsPlane.gameObject, "Button_WatchAds");

        _mapContent = GameUtility.FindDeepChild<RectTransform>(this.gameObject, "MapLevelContent");
        _leftContent = GameUtility.FindDeepChild<RectTransform>(this.gameObject, "LeftContent");


        EventTriggerListener.OnClickAddListener(_unLockMapBtn, OnClickUnlockedMapBtn, true);
        EventTriggerListener.OnClickAddListener(_watchBtn, OnClickWatchBtn, true);
        EventTriggerListener.OnClickAddListener(_recommentedImgBtn, OnClickOpenBtn, true);
        InstantiateMapLevelToggle();
    }

    void OnEnable()
    {
        _unLockMapBtn.gameObject.SetActive(false);
        _recommentedImg.gameObject.SetActive(false);
        _unlockProductId = GameConst.GetInstance().mapProdutId;
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_HighlyRecommentedData_DownLoad", ShowLeftContentPromotion);

        // After 0.02 s the wide-screen layout is applied. The selection is broadcast again only
        // when the saved map name differs from the one last handled. An empty saved name falls
        // back to the first entry of _mapList, which must then be non-empty.
        StartCoroutine(DelayTimeCallback(0.02f, () =>
        {
            DealMiddleContent();
            if (_oldChooseMapName == ArchiveData.GetInstance().GetChooseMapName())
            {
            }
            else
            {
                _oldChooseMapName = ArchiveData.GetInstance().GetChooseMapName();
                if (_oldChooseMapName == string.Empty)
                {
                    EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<string>("On_OnSelectedMapChanged", _mapList[0].Mapname);
                }
                else
                {
                    // Every entry whose name matches fires the event and repositions the list,
                    // because the loop doesn't stop at the first match.
                    for (int i = 0; i < _mapList.Count; i++)
                    {
                        if (_mapList[i].Mapname == _oldChooseMapName)
                        {
                            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<string>("On_OnSelectedMapChanged", _mapList[i].Mapname);
                            SetMapGridPosition(i);
                        }
                    }
                }
            }
        }));
        // Also runs on each promotion download, so a list that arrives after enable still fills
        // the tile.
        ShowLeftContentPromotion();

    }
    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_HighlyRecommentedData_DownLoad", ShowLeftContentPromotion);
    }

    public void ShowLeftContentPromotion()
    {
        StartCoroutine(DelayTimeCallback(0.1f, () =>
        {
            ShowAdHighlyRecommented();
        }));
    }

    void CheckIsHasCanTryWeapon()
    {
    }

    void CheckRewardVideoState()
    {

    }

    /// <summary>
    /// Runs once, and only for widths above the reference. The spare width, less the absolute
    /// offset, is halved: the left panel grows by that half and the map content moves left by it
    /// plus the offset. Example: width 1920, left 400, map 1000, offset -35 gives spare 520, half
    /// (520-35)/2 = 242.5, left width 642.5 and map x -277.5.
    /// </summary>
    void DealMiddleContent()
    {
        if (screenWidth > _initScreenWidth && _isChangedWidth == false)
        {
            _isChangedWidth = true;
            float contentDistance = screenWidth - _leftContent.GetComponent<RectTransform>().rect.width - _mapContent.GetComponent<RectTransform>().rect.width;
            float everyPlaneDistance = (contentDistance - System.Math.Abs(middleLevelToRightPixelUnit)) / 2;
            float leftPlaneWidth = screenWidth - _mapContent.GetComponent<RectTransform>().rect.width - everyPlaneDistance - System.Math.Abs(middleLevelToRightPixelUnit);
            _leftContent.GetComponent<RectTransform>().sizeDelta = new Vector2(leftPlaneWidth, _leftContent.GetComponent<RectTransform>().sizeDelta.y);
            _mapContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(middleLevelToRightPixelUnit - everyPlaneDistance, 0);
        }
    }

    /// <summary>
    /// Purchase callbacks for other products are ignored.
    /// </summary>
    void OnCostMoneySuccess(string productId)
    {
        if (productId == _unlockProductId)
        {
            UnlockMap();
        }
    }

    /// <summary>
    /// Marks the map captured in _buyMapName as unlocked with a count of 1 and announces
    /// On_OnUnlockMapByCost.
    /// </summary>
    void UnlockMap()
    {
        PlayFabManager.instance.TriggerCustomEvent(Analytics.unlockMapLevelPlane + "_" + _buyMapName);
        ArchiveData.GetInstance().SetIsUnLockedNum(_buyMapName, 1);
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_OnUnlockMapByCost");
    }

    /// <summary>
    /// Places the map button grid at y = 190 × mapIndex − 30; index 0 gives −30 and index 3 gives
    /// 540.
    /// </summary>
    void SetMapGridPosition(int mapIndex)
    {
        _mapButtonGrid.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 190 * mapIndex - 30, 0);
    }

    /// <summary>
    /// Creates _eachMapLevel toggles with 1-based indices in a shared ToggleGroup, so only one
    /// level is on at a time. A prefab copy without MapLevelToggle is still parented but not
    /// tracked.
    /// </summary>
    void InstantiateMapLevelToggle()
    {
        for (int i = 0; i < _eachMapLevel; i++)
        {
            GameObject item = Instantiate(_levelTogglePrefab);

            MapLevelToggle tempToggle = item.GetComponent<MapLevelToggle>();
            var toggleGroup = _mapLevelGrid.transform.GetComponent<ToggleGroup>();
            if (tempToggle)
            {
                _mapLevelList.Add(tempToggle);
                tempToggle.MapLevelIndex = i + 1;
                tempToggle._mapToggle.group = toggleGroup;
            }
            // Assigning transform.parent keeps world placement, so z and scale are reset
            // afterwards to sit flat at unit size in the grid.
            item.transform.parent = _mapLevelGrid.transform;
            item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y, 0);
            item.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Both unlock paths capture the current map first; a purchase finishes through
    /// OnCostMoneySuccess, and a video finishes in its callback.
    /// </summary>
    void OnClickUnlockedMapBtn()
    {
        _buyMapName = GameConst.GetInstance().currentMapName;
        PurchaseManage.instance.BuyProduct(_unlockProductId);
    }

    void OnClickWatchBtn()
    {
        _buyMapName = GameConst.GetInstance().currentMapName;
        AdIronSourcesManager.instance.ShowRewardVideo((isSuccess) =>
        {
            if (isSuccess)
            {
                UnlockMap();
            }
        });
    }

    #region   choose map 

    /// <summary>
    /// Hides the lock panel, saves the choice, and sets one toggle on from either a pending
    /// next/retry target or the reached level.
    /// </summary>
    public void OnChooseMap(string mapName, int mapIndex, bool isLocked)
    {
        Debug.Log(mapName + "     mapName   ");
        _lockTipsPlane.gameObject.SetActive(false);
        ArchiveData.GetInstance().SetChooseMapName(mapName);
        GameConst.GetInstance().currentMapName = mapName;

        int mapLevel = ArchiveData.GetInstance().GetMapLevel(mapName);             //get  map's  now  level
        int levelToSelect = -1;                   //means   choose now  level

        // One past the toggle count, for example 21 for 20 toggles; it serves as a cap and as the
        // loop's exclusive bound.
        int delLastLevel = _mapLevelList.Count + 1;
        // Next and retry flags come from a finished level and are cleared here so they apply once;
        // retry wins if both are set because it runs second.
        if (LoadingOnces.Instance.isToNextLevel == true)
        {
            levelToSelect = LoadingOnces.Instance.currentLevel + 1;
            levelToSelect = levelToSelect > delLastLevel ? delLastLevel : levelToSelect;
            LoadingOnces.Instance.isToNextLevel = false;
        }
        if (LoadingOnces.Instance.isRetryCurrentLevel == true)
        {
            levelToSelect = LoadingOnces.Instance.currentLevel;
            LoadingOnces.Instance.isRetryCurrentLevel = false;
        }

        if (mapLevel > delLastLevel)
        {
            mapLevel = delLastLevel;
        }

        // Moves the level grid 494 units up when the target is above 20, or, when there is no
        // target, when the reached level is above 20. This threshold is a literal and doesn't
        // follow _eachMapLevel.
        if (levelToSelect > 20 || (levelToSelect == -1 && mapLevel > 20))
        {
            _mapLevelGrid.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 494);
        }
        else
        {
            _mapLevelGrid.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }

        // Every toggle is refreshed against the reached level, so toggles up to that level are
        // unlocked.
        for (int i = 1; i < delLastLevel; i++)
        {
            if (i == mapLevel && levelToSelect == -1 || levelToSelect != -1 && i == levelToSelect)
            {
                _mapLevelList[i - 1].isOn = true;
            }

            _mapLevelList[i - 1].SetMapNowLevel(mapLevel, mapIndex);
        }

        // Progress is stars earned over half of all earlier maps' levels. Example: mapIndex 3 with
        // 20 levels each needs (2×20)/2 = 20, so 12 stars gives fill 0.6 and text 12/20. The text
        // uses integer division, while the fill uses float division.
        if (isLocked == true)
        {
            _lockTipsPlane.gameObject.SetActive(true);
            _watchBtn.gameObject.SetActive(AdIronSourcesManager.instance.IsRewardVideoLoaded());
            int tempSum = GameConst.GetInstance().DownMapIndexUnlockLevelNum(mapIndex);
            _silderFillAmount.fillAmount = (tempSum / (((mapIndex - 1) * _eachMapLevel) / 2f));
            _starTxtFillAmountNum.text = tempSum + "/" + (((mapIndex - 1) * _eachMapLevel) / 2);
        }
    }

    #endregion
    /// <summary>
    /// Returns without a promotion list; otherwise it shows the tile and picks an entry by weight,
    /// falling back to entry 0 when GetShowIndex returns −1.
    /// </summary>
    void ShowAdHighlyRecommented()
    {
        List<HighlyPromotionGameInfo> tempInfoList = PromotionGameManager.instance.HighlyPromotionGameInfoList;
        if (tempInfoList == null || tempInfoList.Count < 1)
        {
            return;
        }
        _recommentedImg.gameObject.SetActive(true);

        int tempIndex = GetShowIndex(tempInfoList);
        tempIndex = (tempIndex >= tempInfoList.Count || tempIndex < 0) ? 0 : tempIndex;
        _gameInfo = tempInfoList[tempIndex];
        Debug.Log("last show ShowAdHighlyRecommented    " + tempIndex);
        UpdateRecommentedMessage(_gameInfo);
    }

    /// <summary>
    /// Draws an integer from 1 to the weight total inclusive (Random.Range excludes its max) and
    /// returns the first entry whose running total reaches it. Weights 3, 1, 6 give total 10: draws
    /// 1–3 pick 0, 4 picks 1, and 5–10 pick 2. If all weights are zero, the running total stays 0,
    /// no draw of at least 1 matches, and the result is −1.
    /// </summary>
    public static int GetShowIndex(List<HighlyPromotionGameInfo> infoList)
    {
        int currentIndex = -1;
        int totalNum = 0;
        foreach (var item in infoList)
        {
            totalNum += item.showWeight;
        }

        int random = UnityEngine.Random.Range(1, totalNum + 1);
        Debug.Log("random   " + random + "     totalNum  " + totalNum);
        int regionNum = 0;

        for (int i = 0; i < infoList.Count; i++)
        {
            regionNum += infoList[i].showWeight;
            if (random <= regionNum)
            {
                currentIndex = i;
                break;
            }
        }
        return currentIndex;
    }

    void UpdateRecommentedMessage(HighlyPromotionGameInfo gameInfo)
    {
        _recommentedImg.texture = gameInfo.highlyGameIconTexture;
    }
    /// <summary>
    /// Does nothing until a promotion has been picked; otherwise it opens the store page through
    /// the market URI for the promotion's package id.
    /// </summary>
    void OnClickOpenBtn()
    {
        if (_gameInfo == null)
        {
            return;
        }
        Debug.Log(_gameInfo.highlyGamePackageId);
        Application.OpenURL("market://details?id=" + _gameInfo.highlyGamePackageId);
    }
    void Update()
    {

    }

    /// <summary>
    /// Waits in scaled time; the callback is lost if the coroutine stops first, for example when
    /// this object is deactivated.
    /// </summary>
    IEnumerator DelayTimeCallback(float time, System.Action callBack)
    {
        yield return new WaitForSeconds(time);
        callBack();
    }
}
