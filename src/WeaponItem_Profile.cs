/*
 * Shows one weapon in the profile list and lets the player buy it through a store purchase.
 * InitInfo fills the icon, name and tint from a WeaponItem and shows the price badge only for
 * unowned guns. Clicking buy passes the product id to PurchaseManage. While enabled, the row
 * listens for purchase success. A matching product id marks the weapon owned, saves and uploads,
 * and redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponItem_Profile : MonoBehaviour
{
    public Color _unOwnedColor = Color.gray;
    
    Image _weaponIconImg;
    Text _weaponNameTxt;
    Button _buyBtn;
    Image _buyTipsAndPriceImg;

    bool _isOwnedWeapon = false;
    WeaponItem _currentItem;

    void Awake()
    {
        _weaponIconImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Weapon");
        _buyBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Buy");
        _weaponNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_WeaponName");
        _buyTipsAndPriceImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_CostMoney");

        EventTriggerListener.OnClickAddListener(_buyBtn, OnClickMoneyCostBuy);
    }

    void OnEnable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>("On_GooglePlay_PurchaseSuccess",
            OnCostMoneySuccess);
    }

    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>(
            "On_GooglePlay_PurchaseSuccess", OnCostMoneySuccess);
    }

    void OnCostMoneySuccess(string productId)
    {
        // Every enabled row gets every success event, so each compares ids and only the row
        // holding that product reacts.
        if (productId == _currentItem.productId)
        {
            PlayFabManager.instance.TriggerCustomEvent(Analytics.buyPackageWeapon + "_Profile_"+ _currentItem.type.DisplayName);

            _currentItem.owned = true;
            // Passing true also uploads the cloud save after writing PlayerPrefs.
            WeaponManager.Instance.Save2File(true);
            InitInfo(_currentItem);
        }
    }

    public void InitInfo(WeaponItem weaponInfo)
    {
        _currentItem = weaponInfo;
        _isOwnedWeapon = _currentItem.owned;
        _weaponIconImg.sprite = _currentItem.whiteGunSprite;
        _weaponNameTxt.text = _currentItem.type.DisplayName;


        // Unowned weapons are tinted with _unOwnedColor, gray by default, on icon, name and
        // outline alike.
        _weaponIconImg.color = _isOwnedWeapon ? Color.white : _unOwnedColor;
        _weaponNameTxt.color = _isOwnedWeapon ? Color.white : _unOwnedColor;

        if (_weaponNameTxt.GetComponent<Outline>() != null)
        {
            _weaponNameTxt.GetComponent<Outline>().effectColor = (_isOwnedWeapon ? Color.white : _unOwnedColor);
        }

        _buyTipsAndPriceImg.gameObject.SetActive((_currentItem.isGun && !_isOwnedWeapon));

        // The price text is set only when the badge is shown, e.g. uPrice 1.99 reads "$1.99".
        if (_buyTipsAndPriceImg.gameObject.activeSelf)
        {
            _buyTipsAndPriceImg.gameObject.GetComponentInChildren<Text>().text = "$"+ _currentItem.uPrice;
        }
    }

    void OnClickMoneyCostBuy()
    {
        if (!_isOwnedWeapon)
        {
            // An item with a null or empty product id does nothing on click.
            if (_currentItem.productId != null && _currentItem.productId != string.Empty)
            {
                PurchaseManage.instance.BuyProduct(_currentItem.productId);
            }
        }
    }

    void Update()
    {
    }
}
