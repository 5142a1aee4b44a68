/*
 * One level button in the level grid. MapLevelPlane assigns its 1-based index and shared
 * ToggleGroup, then calls SetMapNowLevel to colour and lock it against the reached level. Any
 * selection, whether set in code through isOn or made by the user, writes the index into
 * GameConst.currentMapLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapLevelToggle : MonoBehaviour
{
    [HideInInspector]
    public Toggle _mapToggle;
    private Image _toggleBg;
    public List<Image> _starImageList = new List<Image>();
    private Text _mapLevel;
    private Color _lockStarColor, _lockBgColor;
    private int _mapLevelIndex = 0;

    public int MapLevelIndex { get { return _mapLevelIndex; } set { _mapLevelIndex = value; } }
    public bool isOn
    {
        set
        {
            // The level is recorded before the toggle changes, so it is set even when the toggle
            // was already on and no value-changed callback follows.
            if (value)
            {
                GameConst.GetInstance().currentMapLevel = _mapLevelIndex;
            }
            _mapToggle.isOn = value;
        }
    }

    void Awake()
    {
        // 170 of 255 per channel gives the grey used for both locked stars and locked backgrounds.
        _lockStarColor = new Color(170, 170, 170, 255) / 255;
        _lockBgColor = new Color(170, 170, 170, 255) / 255;
        _mapToggle = gameObject.GetComponent<Toggle>();
        _toggleBg = GameUtility.FindDeepChild<Image>(this.gameObject, "Image_BG");
        _mapLevel = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_Level");
        EventTriggerListener.OnToggleValueChangedListener(_mapToggle, OnToggleValueChanged, true);
    }

    //      nowMapLevel is  now  map  level   ..it  is  your  game's  level  in  this map  ..     -1  means  not  in   this  map
    public void SetMapNowLevel(int nowMapLevel, int mapIndex = 1, int levelStars = 1)
    {
        // Reached levels get a white background with the first levelStars stars lit; for example,
        // one of three stars white and two grey. Unreached levels are fully grey and not
        // interactable. The label reads mapIndex-level, such as 2-5.
        if (nowMapLevel >= _mapLevelIndex)
        {
            _toggleBg.color = Color.white;
            int tempIndex = 1;
            foreach (var item in _starImageList)
            {
                if (levelStars >= tempIndex)
                {
                    item.color = Color.white;
                }
                else
                {
                    item.color = _lockStarColor;
                }
                tempIndex++;
            }
        }
        else
        {
            _toggleBg.color = _lockBgColor;
            foreach (var item in _starImageList)
            {
                item.color = _lockStarColor;
            }
        }

        _mapToggle.interactable = nowMapLevel >= _mapLevelIndex ? true : false;
        _mapLevel.text = mapIndex + "-" + _mapLevelIndex;
    }

    void OnToggleValueChanged(bool isOn)
    {
        if (isOn)
        {
            GameConst.GetInstance().currentMapLevel = _mapLevelIndex;
        }
    }
}
