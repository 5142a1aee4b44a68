/*
 * Runs the avatar picker: UpdateHeadImageContainer reads the saved avatar index, grows a pool of
 * HeadIconItem cells and fills one cell per head sprite. Clicking a cell calls back through the
 * static instacne into OnChooseHeadSprite, which moves the highlight on every cell. Closing saves
 * to the cloud only when the choice differs from the value read at open, then returns to the
 * profile plane.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChangeHeadPlane : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; HeadIconItem cells reach this plane only through this field.
    /// </summary>
    public static ChangeHeadPlane instacne = null;
    private Button _backBtn;
    private GridLayoutGroup _headImageContainer;
    public HeadIconItem _headIconItemPrefab;

    List<HeadIconItem> _headIconItemList = new List<HeadIconItem>();
    List<Sprite> _headSpriteList = new List<Sprite>(); 

    /// <summary>
    /// Both are -1 until InitInfo runs; closing compares them to decide whether to save.
    /// </summary>
    private int _currentHeadIndex = -1;
    private int _targetHeadIndex = -1;

    private void Awake()
    {
        instacne = this;
        _backBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Back");
        _headImageContainer = GameUtility.FindDeepChild<GridLayoutGroup>(gameObject, "GridLayoutGroup_HeadImageContainer");

        _headSpriteList = ResourceManager.GetInstance().GetHeadSprites();

        EventTriggerListener.OnClickAddListener(_backBtn, OnClickClose);
    }

    private void InitInfo()
    {
        _currentHeadIndex = PlayFabManager.instance.GetHeadIconIndex();
        _targetHeadIndex = _currentHeadIndex;
    }

    public void OnChooseHeadSprite(int targetIndex)
    {
        _targetHeadIndex = targetIndex;
        foreach (HeadIconItem _headItem in _headIconItemList)
        {
            _headItem.SetChooseImgState(_targetHeadIndex);
        }
    }

    private void OnClickClose()
    {
        // Unchanged selection skips both the PlayFab update and the cloud save.
        if (_targetHeadIndex != _currentHeadIndex)
        {
            PlayFabManager.instance.ChangeHeadIconIndex(_targetHeadIndex);
            GamePlayData.SaveCloudData();
        }

        SelfProfile.instance.ShowSelfInfoPlane();
        gameObject.SetActive(false);
    }

    public void UpdateHeadImageContainer()
    {
        InitInfo();
        CreateHeadIconSprite();


        // Numbering starts at 1, so cell k shows sprite k-1 and is highlighted when the saved
        // index equals k; the saved index must use the same numbering.
        int nNum = 1;
        foreach (Sprite _sprite in _headSpriteList)
        {
            _headIconItemList[nNum - 1].gameObject.SetActive(true);
            _headIconItemList[nNum - 1].Init(nNum, _sprite, _currentHeadIndex);
            nNum++;
        }
    }

    /// <summary>
    /// Grows the pool but never shrinks it, so cells from earlier opens are reused.
    /// </summary>
    private void CreateHeadIconSprite()
    {
        if (_headIconItemPrefab == null) return;

        int nTargetNum = _headSpriteList.Count;
        int nCurrentNum = _headIconItemList.Count;
        // Creates only the shortfall: with 8 sprites and 5 cells it makes 3; when the pool already
        // has enough, the count is zero or negative and nothing is created.
        for (int i = 0; i < nTargetNum - nCurrentNum; i++)
        {
            HeadIconItem _item = Instantiate(_headIconItemPrefab);

            // SetParent keeps the world position by default, so scale, position and rotation are
            // reset to local defaults afterwards.
            _item.transform.SetParent(_headImageContainer.transform);
            _item.transform.localScale = Vector3.one;
            _item.transform.localPosition = Vector3.zero;
            _item.transform.localEulerAngles = Vector3.zero;

            _headIconItemList.Add(_item);
        }
    }
}
