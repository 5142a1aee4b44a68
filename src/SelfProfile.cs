/*
 * Drives the player's profile window: it finds its child widgets once in Awake, and while enabled
 * it refreshes the avatar, coin count and leaderboard figures whenever "On_OnSelfInfoChanged"
 * fires. OnPlaneEnable is called each time the window is shown. It fills the name field, sizes the
 * name hint and starts a blinking tip that Update stops once the field gains focus. The edited
 * name goes to PlayFabManager when the window exits or is disabled, but only if it passes the
 * length check in IsWrongInput.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SelfProfile : UIBaseWindow
{
    Image _selfHeadImg;
    Button _changeHeadImgBtn;
    InputField _nameInputField;
    Button _closeBtn;


    Text _selfCoinNumTxt;
    Text _globalHeadShotRankTxt;
    Text _globalKillNumTxt;
    Text _globalHeadShotTxt;

    Text _inputFieldContentTip;
    Image _inputFieldContentImgTip;
    Text _lengthTipsTxt;
    Text _wrongTips;


    Transform _selfInfoPlane;

    ChangeHeadPlane _changeHeadPlane;
    ChangeWeaponPlane _changeWeaponPlane;


    /// <summary>
    /// Set on the first frame the name field is focused after OnPlaneEnable, so Update stops the
    /// blinking tip once; OnPlaneEnable clears it again.
    /// </summary>
    bool isForced;


    /// <summary>
    /// Points at the most recently awakened SelfProfile; nothing in this class clears it.
    /// </summary>
    public static SelfProfile instance = null;

    void Awake()
    {
        instance = this;
        _selfHeadImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_SelfHead");
        _changeHeadImgBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_ChangeSelfHead");
        _nameInputField = GameUtility.FindDeepChild<InputField>(gameObject, "InputField_SelfNameInputField");
        _closeBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Close");

        _selfCoinNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_SelfCoinNum");
        _globalHeadShotRankTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_GlobalHeadShotRank");
        _globalKillNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_GlobalKillNum");
        _globalHeadShotTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_GlobalHeadShotNum");
        _changeHeadPlane = GameUtility.FindDeepChild<ChangeHeadPlane>(gameObject, "ChangeHeadPlane");
        _changeWeaponPlane = GameUtility.FindDeepChild<ChangeWeaponPlane>(gameObject, "ChangeWeaponPlane");
        _inputFieldContentTip = GameUtility.FindDeepChild<Text>(gameObject, "Text_InputTips");
        _inputFieldContentImgTip = GameUtility.FindDeepChild<Image>(gameObject, "Image_Tips");
        _lengthTipsTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_LengthTips");
        _wrongTips = GameUtility.FindDeepChild<Text>(gameObject, "Text_WrongTips");
        _selfInfoPlane = GameUtility.FindDeepChild(gameObject, "SelfInfoPlane");

        _nameInputField.onValueChanged.AddListener(OnValueChanged);
        EventTriggerListener.OnClickAddListener(_changeHeadImgBtn, OnClickChangeHeadBtn);
        EventTriggerListener.OnClickAddListener(_closeBtn, OnClickCloseBtn);
    }

    void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable with the same handler, so a hidden
        // window receives no refreshes.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_OnSelfInfoChanged", UpdateSelfInfo);
    }

    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_OnSelfInfoChanged",
            UpdateSelfInfo);
    }

    public override void OnWindowExit()
    {
        // SureNameInput drops a name that fails the length check without any message, so leaving
        // with an invalid name keeps the old one.
        SureNameInput();
    }

    public override void OnWindwoDisable()
    {
        SureNameInput();
    }


    public void OnPlaneEnable()
    {
        UpdateSelfInfo();
        isForced = false;
        // Assigning the text fires OnValueChanged, which empties the hint, so the hint must be
        // filled after this line.
        _nameInputField.text = PlayFabManager.instance.GetSelfDisPlayName();
        _inputFieldContentTip.text = _nameInputField.text;
        _inputFieldContentTip.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        // The 0.1 s delay lets the ContentSizeFitter resize the hint to its preferred width before
        // the widths are compared.
        GameUtility.GetInstance().DelayTime(0.1f, () =>
        {
            // A hint at least as wide as the field is clamped to the field's width, e.g. a
            // 260-wide hint in a 200-wide field becomes 200; a 150-wide hint keeps its preferred
            // size.
            if (_inputFieldContentTip.GetComponent<RectTransform>().sizeDelta.x >=
                _nameInputField.GetComponent<RectTransform>().sizeDelta.x)
            {
                _inputFieldContentTip.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                _inputFieldContentTip.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                    _nameInputField.GetComponent<RectTransform>().sizeDelta.x);
            }
            else
            {
                _inputFieldContentTip.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
        });

        // Cancelling first keeps repeated OnPlaneEnable calls from starting several Invoke chains
        // that would toggle the tip out of step.
        CancelInvoke("ShingTipsImg");
        ShingTipsImg();
        // Returns to the info view, hiding the avatar picker that OnClickChangeHeadBtn may have
        // left open.
        _selfInfoPlane.gameObject.SetActive(true);
        _changeHeadPlane.gameObject.SetActive(false);
    }


    void OnValueChanged(string content)
    {
        _inputFieldContentTip.text = string.Empty;

        // Shows typed length against the limit, e.g. "5/12" for a five-character name with
        // characterLimit 12.
        _lengthTipsTxt.text = content.Length + "/" + _nameInputField.characterLimit;
        // The counter and its outline turn red while the name is invalid and back to white once it
        // is valid.
        _wrongTips.gameObject.SetActive(IsWrongInput());
        if (IsWrongInput())
        {
            _lengthTipsTxt.color = Color.red;
            _lengthTipsTxt.GetComponent<Outline>().effectColor = Color.red;
        }
        else
        {
            _lengthTipsTxt.GetComponent<Outline>().effectColor = Color.white;
            _lengthTipsTxt.color = Color.white;
        }
    }

    void SureNameInput()
    {
        if (IsWrongInput())
        {
            return;
        }


        PlayFabManager.instance.UpdateDisplayName(_nameInputField.text, false);
    }

    /// <summary>
    /// A name is valid with 3 to characterLimit characters inclusive; with a limit of 12, "ab" and
    /// a 13-character name fail and "abc" passes.
    /// </summary>
    bool IsWrongInput()
    {
        if (_nameInputField.text.Length < 3 || _nameInputField.text.Length > _nameInputField.characterLimit)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Swaps the info view for the avatar picker and refreshes the picker's images;
    /// ShowSelfInfoPlane re-activates the info view but does not hide the picker.
    /// </summary>
    void OnClickChangeHeadBtn()
    {
        _selfInfoPlane.gameObject.SetActive(false);
        _changeHeadPlane.gameObject.SetActive(true);
        _changeHeadPlane.UpdateHeadImageContainer();
    }

    public void ShowSelfInfoPlane()
    {
        _selfInfoPlane.gameObject.SetActive(true);
    }

    void OnClickCloseBtn()
    {
        UIMainController.GetInstance().Pop();
    }

    /// <summary>
    /// Flips the tip image and re-schedules itself by method name every 0.8 s, so renaming the
    /// method breaks the blink; CancelInvoke in OnPlaneEnable or Update ends the chain.
    /// </summary>
    void ShingTipsImg()
    {
        _inputFieldContentImgTip.gameObject.SetActive(!_inputFieldContentImgTip.gameObject.activeSelf);
        Invoke("ShingTipsImg", 0.8f);
    }

    /// <summary>
    /// Pulls the avatar sprite from the head icon index, coins from ArchiveData and ranks from
    /// PlayFabManager; a missing rank record counts as 0.
    /// </summary>
    void UpdateSelfInfo()
    {
        var iconIndex = PlayFabManager.instance.GetHeadIconIndex();

        _selfHeadImg.sprite = ResourceManager.GetInstance().GetHeadSprite(iconIndex);

        _selfCoinNumTxt.text = ArchiveData.GetInstance().GetPlayerMoney() + string.Empty;

        SetTxtContent(_globalHeadShotRankTxt,
            PlayFabManager.instance.GetSelfHeadShotRankInfo() == null
                ? 0
                : PlayFabManager.instance.GetSelfHeadShotRankInfo()._rank);
        SetTxtContent(_globalHeadShotTxt,
            PlayFabManager.instance.GetSelfHeadShotRankInfo() == null
                ? 0
                : PlayFabManager.instance.GetSelfHeadShotRankInfo()._maxRankItemCount);
        SetTxtContent(_globalKillNumTxt,
            PlayFabManager.instance.GetSelfKillRankInfo() == null
                ? 0
                : PlayFabManager.instance.GetSelfKillRankInfo()._maxRankItemCount);
    }

    void SetTxtContent(Text targetTxt, int num)
    {
        // Any number below 1 shows "---", e.g. a rank of 0 shows "---" and 7 shows "7".
        targetTxt.text = num < 1 ? "---" : num + string.Empty;
    }

    void Update()
    {
        // Checked each frame because focus has no event here; the flag keeps the cancel from
        // repeating every frame.
        if (_nameInputField.isFocused && isForced == false)
        {
            isForced = true;
            CancelInvoke("ShingTipsImg");
            _inputFieldContentImgTip.gameObject.SetActive(false);
        }
    }
}
