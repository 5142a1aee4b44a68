/*
 * Map selection button. A click broadcasts the GameObject name as the selected map. Every enabled
 * button, this one included, receives that event and marks itself selected only if the name
 * matches. The lock state comes from GameConst by mapIndex and is rechecked on each selection and
 * after a map is unlocked by cost; the selected button then re-announces its name, index and lock
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapChooseBtn : MonoBehaviour
{
    public Image lockedImg;
    public string Mapname
    {
        get
        {
            return gameObject.name;
        }
    }
    private bool _isLocked;
    /// <summary>
    /// Index passed to GameConst.CheckIsLocked and sent with ON_CHOOSE_MAP_EVENT.
    /// </summary>
    public int mapIndex = 1;
    private Image _mapNameImg;
    private Image _selectedImg;
    private Button _mapbtn;
    private bool _isSelected;
    private string _mapName;
    void Awake()
    {
        _mapNameImg= GameUtility.FindDeepChild<Image>(gameObject, "MapName");
        _selectedImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Selected");
        _mapbtn = gameObject.GetComponent<Button>();

        EventTriggerListener.OnClickAddListener(_mapbtn, OnClickMapBtn);
        // The name is stored once here; the Mapname property reads the current name each time.
        _mapName = gameObject.name;
    }

    void OnClickMapBtn()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<string>("On_OnSelectedMapChanged", _mapName);
    }

    void OnSelectedMapChanged(string mapName)
    {
        _isSelected = (_mapName == mapName);
        _selectedImg.gameObject.SetActive(_isSelected);
        CheckIsLocked();
    }

    void OnEnable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnUnlockMapByCost", CheckIsLocked);
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_OnSelectedMapChanged", OnSelectedMapChanged);
    }

    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnUnlockMapByCost", CheckIsLocked);
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_OnSelectedMapChanged", OnSelectedMapChanged);
    }

    /// <summary>
    /// The name image hides while the map is locked; lockedImg is optional and toggled only when
    /// assigned.
    /// </summary>
    void CheckIsLocked()
    {
        _isLocked = GameConst.GetInstance().CheckIsLocked( mapIndex);
        _mapNameImg.gameObject.SetActive(!_isLocked);
        if (lockedImg != null)
        {
            lockedImg.gameObject.SetActive(_isLocked);
        }
        //如果被选中 解锁地图后
        if (_isSelected)
        {
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("ON_CHOOSE_MAP_EVENT", _mapName, mapIndex, _isLocked);
        }
    }

    void Update()
    {
    }
}
