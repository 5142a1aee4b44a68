/*
 * Shows one selectable avatar in ChangeHeadPlane's grid. Init sets its sprite, its number and its
 * highlight; a click reports the number back to the plane, which re-runs SetChooseImgState on
 * every cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadIconItem : MonoBehaviour
{
    private Image _headImg;
    private Image _chooseImg;
    private Button _chooseBtn;
    private int _imageIndex = -1;

    private void Awake()
    {
        _headImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Head");
        _chooseImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Choose");
        _chooseBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Choose");

        EventTriggerListener.OnClickAddListener(_chooseBtn, OnClickChooseBtn);
    }

    public void Init(int index, Sprite headSprite, int selectedIndex)
    {
        _headImg.sprite = headSprite;
        _imageIndex = index;
        SetChooseImgState(selectedIndex);
    }

    public void SetChooseImgState(int selectedIndex)
    {
        // The check mark shows only when this cell's number equals the selected one.
        _chooseImg.gameObject.SetActive(_imageIndex == selectedIndex);
    }

    private void OnClickChooseBtn()
    {
        // Depends on ChangeHeadPlane's Awake having set its static instance.
        ChangeHeadPlane.instacne.OnChooseHeadSprite(_imageIndex);
    }

    void Update()
    {
        
    }
}
