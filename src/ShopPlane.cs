/*
 * Runs the weapon shop window: Awake finds the child widgets by name and wires the buttons and
 * toggles, Start loads the weapon list and shows the item at currentIndex, and the previous and
 * next buttons move that index before UpdateItemDisplay refreshes _currentItem and every widget. A
 * coin purchase is settled at once through ArchiveData. A real-money purchase only starts a store
 * request, and it is finished by OnCostMoneySuccess when the store event arrives while the window
 * is enabled. Both paths add grenades for grenade items, mark the item owned, save through
 * WeaponManager and redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPlane : UIBaseWindow
{
    /// <summary>
    /// Index into _weaponItemsList. Both step handlers wrap it at the ends and never leave it on 1.
    /// </summary>
    private int currentIndex = 0;

    /// <summary>
    /// Set only by UpdateItemDisplay, so it stays null until Start has run. Both buy handlers and
    /// the store callback act on whatever item is shown at that moment.
    /// </summary>
    private WeaponItem _currentItem;

    private Button _backBtn;
    private Button _buyBtn, _costMoneyBuyBtn;
    private Button _nextBtn;
    private Button _upBtn;
    private Button _videoBtn, _videoBtn2;
    private Image  _gunIcon;
    private Text   _gunName, _gunPrice, _gunCostMoneyPrice;
    private Image  _grenadeNumImg;
    /// <summary>
    /// UpdateItemDisplay reads entries 0 to 2, so this list needs at least three star images.
    /// </summary>
    public  List<Image> _gunStarList = new List<Image>();

    private Toggle _weaponToggle, _coinToggle;
    private GameObject _weaponShopContent, _coinShopContent;
    private Text       _weaponDes, _costMoneyAddNumTxt, _costCoinAddNumTxt;

    protected LTDescr tipsHandle;

    void Awake()
    {
        //向GameObject寻找子物体
        _backBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Back");
        _buyBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Buy");
        _nextBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Next");
        _upBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Up");
        _videoBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Video");
        _videoBtn2 = GameUtility.FindDeepChild<Button>(gameObject, "Button_Video2");

        _gunIcon = GameUtility.FindDeepChild<Image>(gameObject, "Image_WeaponIcon");
        _weaponShopContent = GameUtility.FindDeepChild(gameObject, "WeaponShopContent").gameObject;
        _coinShopContent = GameUtility.FindDeepChild(gameObject, "CoinShopContent").gameObject;
        _gunName = GameUtility.FindDeepChild<Text>(gameObject, "Text_GunName");
        _gunPrice = GameUtility.FindDeepChild<Text>(gameObject, "Text_Price");
        _weaponToggle = GameUtility.FindDeepChild<Toggle>(gameObject, "ShopToggle1");
        _coinToggle = GameUtility.FindDeepChild<Toggle>(gameObject, "ShopToggle2");
        _weaponDes = GameUtility.FindDeepChild<Text>(gameObject, "Text_WeaponDes");
        _costCoinAddNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_CostCoinAddNum");
        _costMoneyAddNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_CostMoneyAddNum");
        _grenadeNumImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Grenade");
        _costMoneyBuyBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Buy_Cost");
        _gunCostMoneyPrice = GameUtility.FindDeepChild<Text>(gameObject, "Text_Price_Cost");

        EventTriggerListener.OnClickAddListener(_backBtn, OnClickBackBtn, true);
        EventTriggerListener.OnClickAddListener(_buyBtn, OnClickBuyGunBtn, true);
        EventTriggerListener.OnClickAddListener(_costMoneyBuyBtn, OnClickMoneyCostBuy, true);
        EventTriggerListener.OnClickAddListener(_nextBtn, OnNextClicked, true);
        EventTriggerListener.OnClickAddListener(_upBtn, OnPrevClicked, true);
        EventTriggerListener.OnClickAddListener(_videoBtn, OnClickVideoRewardBtn, true);
        EventTriggerListener.OnClickAddListener(_videoBtn2, OnClickVideoRewardBtn2, true);
        // Both toggles share ShopToggleOn, which ignores its argument and reads
        // _weaponToggle.isOn, so a change on either toggle gives the same result.
        EventTriggerListener.OnToggleValueChangedListener(_weaponToggle, ShopToggleOn, true);
        EventTriggerListener.OnToggleValueChangedListener(_coinToggle, ShopToggleOn, true);
    }

    // Use this for initialization
    void Start()
    {
        // The buy handlers later set owned on these items in place before WeaponManager.Save2File
        // is called.
        _weaponItemsList = WeaponManager.Instance.weapons;
        UpdateItemDisplay();
    }

    private    List<WeaponItem> _weaponItemsList = new List<WeaponItem>();

    void OnEnable()
    {
        // Awake runs before OnEnable, so the toggle fields are already set here. Each showing
        // syncs the weapon content with the toggle state.
        ShopToggleOn(true);
        // Paired with the removal in OnDisable, so a store result that arrives while the window is
        // hidden is not applied here.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
    }

    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>("On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
    }

    private void OnCostMoneySuccess(string productId)
    {
        // A result for any other product, such as one bought before the user paged to another
        // item, is ignored.
        if (productId == _currentItem.productId)
        {
            // Chooses the analytics context. If the main UI controller exists, "_MainInterface_"
            // is used, otherwise "_Settlement_" after the game has ended, and "_InGame_" if not.
            // For example, shopBuyCostMoney + "_InGame_" + the display name.
            if (UIMainController.GetInstance() != null)
            {
                PlayFabManager.instance.TriggerCustomEvent(Analytics.shopBuyCostMoney + "_MainInterface_" + _currentItem.type.DisplayName);
            }
            else if (GameConst.GetInstance().isGameEnd)
            {
                PlayFabManager.instance.TriggerCustomEvent(Analytics.shopBuyCostMoney + "_Settlement_" + _currentItem.type.DisplayName);
            }
            else
            {
                PlayFabManager.instance.TriggerCustomEvent(Analytics.shopBuyCostMoney + "_InGame_" + _currentItem.type.DisplayName);
            }
            // Grenades stack: a stock of 3 with grenadeBeSoldNum_Money of 5 becomes 8.
            if (_currentItem.isGrenade)
            {
                int finalNum = ArchiveData.GetInstance().GetGrenadeNum() + _currentItem.grenadeBeSoldNum_Money;
                ArchiveData.GetInstance().SetGrenadeNum(finalNum);
            }
            _currentItem.owned = true;
            WeaponManager.Instance.Save2File(true);
            UpdateItemDisplay();
        }
    }

    private void ShopToggleOn(bool isOn)
    {
        _weaponShopContent.gameObject.SetActive(_weaponToggle.isOn ? true : false);
    }

    private void OnClickVideoRewardBtn()
    {
    }

    private void OnClickVideoRewardBtn2()
    {
    }

    /// <summary>
    /// 根据当前武器来确定武器的描述、武器的图片、属性星级、拥有金币后的购买按钮
    /// </summary>
    private void UpdateItemDisplay()
    {
        _currentItem = _weaponItemsList[currentIndex];
        if (_currentItem != null)
        {
            UpdateWeponDes();
            _gunName.text = _currentItem.type.DisplayName;
            _gunIcon.sprite = Sprite.Create(_currentItem.type.Icon, new Rect(0, 0, _currentItem.type.Icon.width, _currentItem.type.Icon.height), Vector2.zero);
            if (_currentItem.isGun)
            {
                // A grenade always counts as buyable, so its buy buttons stay visible after
                // purchase. Any other gun counts as buyable only while it is not owned.
                bool isHasNotOwnItem = _currentItem.isGrenade ? _currentItem.isGrenade : !_currentItem.owned;

                // i runs from 1 to 3, and star i-1 is lit when power >= i. Power 2 lights the
                // first two stars and leaves the third dark.
                for (int i = 1; i < 4; i++)
                {
                    _gunStarList[i - 1].enabled = _currentItem.power >= i ? true : false;
                }
                _buyBtn.gameObject.SetActive(isHasNotOwnItem);
                _costMoneyBuyBtn.gameObject.SetActive(isHasNotOwnItem);
                _gunPrice.text = string.Empty + _currentItem.price;
                _gunCostMoneyPrice.text = "$ " + _currentItem.uPrice;

                _costCoinAddNumTxt.gameObject.SetActive(_currentItem.isGrenade);
                _costMoneyAddNumTxt.gameObject.SetActive(_currentItem.isGrenade);
                _grenadeNumImg.gameObject.SetActive(_currentItem.isGrenade);
                // Passing true lets GetComponentInChildren find the label even when it is
                // inactive. It shows the current grenade stock.
                _grenadeNumImg.GetComponentInChildren<Text>(true).text = "X" + ArchiveData.GetInstance().GetGrenadeNum();
                // Both labels show grenadeBeSoldNum_Money because both purchase paths add that
                // same amount.
                _costCoinAddNumTxt.text = "+ " + _currentItem.grenadeBeSoldNum_Money;
                _costMoneyAddNumTxt.text = "+ " + _currentItem.grenadeBeSoldNum_Money;
            }
        }
    }

    private void UpdateWeponDes()
    {
        // Cleared first, so an item with no entry in WeaponMessageDeci shows a blank description.
        // Languages not listed fall back to English.
        _weaponDes.text = string.Empty;
        if (GameConst.GetInstance().WeaponMessageDeci.ContainsKey(_currentItem.type.DisplayName))
        {
            switch (LoadingOnces.Instance.currentGameLanguage)
            {
                case GameLanguage.English:
                    _weaponDes.text = GameConst.GetInstance().WeaponMessageDeci[_currentItem.type.DisplayName].english_Des;
                    break;

                case GameLanguage.ChineseSimplified:
                    _weaponDes.text = GameConst.GetInstance().WeaponMessageDeci[_currentItem.type.DisplayName].chinese_Des;
                    break;

                case GameLanguage.ChineseTraditional:
                    _weaponDes.text = GameConst.GetInstance().WeaponMessageDeci[_currentItem.type.DisplayName].chinese_Des_Tra;
                    break;

                case GameLanguage.Japanese:
                    _weaponDes.text = GameConst.GetInstance().WeaponMessageDeci[_currentItem.type.DisplayName].japanese_Des;
                    break;

                case GameLanguage.Portuguese:
                    _weaponDes.text = GameConst.GetInstance().WeaponMessageDeci[_currentItem.type.DisplayName].portuguese_Des;
                    break;

                default:
                    _weaponDes.text = GameConst.GetInstance().WeaponMessageDeci[_currentItem.type.DisplayName].english_Des;
                    break;
            }
        }
    }

    private void OnClickMoneyCostBuy()
    {
        // Skips the store call when productId is null or empty. Success comes back later through
        // OnCostMoneySuccess, not from this call.
        if (_currentItem.productId != null && _currentItem.productId != string.Empty)
        {
            PurchaseManage.instance.BuyProduct(_currentItem.productId);
        }
    }

    private void OnClickBuyGunBtn()
    {
        // Returns early for a null item or for an owned item that is not a grenade. Grenades can
        // be bought again and again.
        if (_currentItem == null || (_currentItem.owned == true && !_currentItem.isGrenade)) {
            return;
        }
        // The >= check lets an exact balance pay: 500 coins buys an item priced 500 and leaves 0.
        if (ArchiveData.GetInstance().GetPlayerMoney() >= _currentItem.price)
        {
            if (_currentItem.isGrenade)
            {
                int finalNum = ArchiveData.GetInstance().GetGrenadeNum() + _currentItem.grenadeBeSoldNum_Money;
                ArchiveData.GetInstance().SetGrenadeNum(finalNum);
            }
            ArchiveData.GetInstance().UseMoney(_currentItem.price);
            _currentItem.owned = true;
            WeaponManager.Instance.Save2File(true);
            UpdateItemDisplay();
        }
        else
        {
            // When coins fall short, the warning is shown in the current game language, with
            // English as the fallback.
            switch (LoadingOnces.Instance.currentGameLanguage)
            {
                case GameLanguage.English:
                    ShowTips("Not enough money!!");
                    break;

                case GameLanguage.ChineseSimplified:
                    ShowTips("金币不足");
                    break;

                case GameLanguage.ChineseTraditional:
                    ShowTips("金幣不足");
                    break;

                case GameLanguage.Japanese:
                    ShowTips("金貨がない");
                    break;

                case GameLanguage.Portuguese:
                    ShowTips("Dinheiro insuficiente!!");
                    break;

                default:
                    ShowTips("Not enough money!!");
                    break;
            }
        }
    }

    public void ShowTips(string str)
    {
        GameUtility.GetInstance().CreateDoMoveTips(str);
    }

    private void OnClickBackBtn()
    {
        // Inside the main menu, the window is popped from the controller's stack. Otherwise the
        // shop is simply hidden, and Time.timeScale is set back to 1 so game time runs again.
        if (UIMainController.GetInstance() != null)
        {
            UIMainController.GetInstance().Pop();
        }
        else
        {
            Time.timeScale = 1;
            gameObject.SetActive(false);
        }
    }

    public void OnPrevClicked()
    {
        // Steps back and wraps below 0 to the last index, then maps 1 to 0. With 5 items, 2 goes
        // to 0 and 0 goes to 4. With 2 items, the index stays at 0.
        currentIndex--;

        if (currentIndex < 0)
        {
            currentIndex = _weaponItemsList.Count - 1;
        }
        currentIndex = currentIndex == 1 ? 0 : currentIndex;

        UpdateItemDisplay();
    }

    public void OnNextClicked()
    {
        currentIndex++;

        if (currentIndex >= _weaponItemsList.Count)
        {
            currentIndex = 0;
        }
        // Stepping forward from 0 skips 1 and lands on 2, or on 0 when the list has only two
        // items. Past the last index it wraps to 0.
        currentIndex = currentIndex == 1 ? 2 % _weaponItemsList.Count : currentIndex;

        UpdateItemDisplay();
    }
}
