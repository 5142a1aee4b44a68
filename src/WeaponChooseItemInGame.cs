/*
 * Drives one entry in the in-game weapon picker. It shows a WeaponItem's icon and name, greyed out
 * when the item is not owned, with a price badge on unowned guns. A click equips an owned item or
 * the current trial weapon and closes the picker; for an unowned item with a product id, it starts
 * a purchase. While enabled, the entry listens for purchase-success events. When the product id
 * matches, it grants the item, marks it owned, saves, redraws, and equips with an ammo top-up.
 */
using UnityEngine;
using UnityEngine.UI;
public class WeaponChooseItemInGame : MonoBehaviour {
    private Image _weaponIconImg;
    private Text _weaponNameTxt;
    private Button _equipBtn;
    private Image _buyTipsAndPriceImg;
    private bool _isOwnedWeapon;
    private WeaponItem _currentItem;
    public Color _unOwnedColor = Color.gray;
    private void Awake() {
        _weaponIconImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Weapon");
        _equipBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Buy");
        _weaponNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_WeaponName");

        _buyTipsAndPriceImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_CostMoney");
        // Children are located by name. The handler is registered with false, so ordinary clicks
        // never top up ammo.
        EventTriggerListener.OnClickAddListener<bool>(_equipBtn, OnClickEquipBuy, false);
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable with the same method keeps one listener per
    /// active entry. Every active entry hears every purchase success and filters by product id.
    /// </summary>
    private void OnEnable() {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<string>(
            EventStringEnum.OnGooglePlayPurchaseSuccess, OnCostMoneySuccess);
    }

    private void OnDisable() {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<string>(
            EventStringEnum.OnGooglePlayPurchaseSuccess, OnCostMoneySuccess);
    }

    public void InitInfo(WeaponItem weaponInfo) {
        _currentItem = weaponInfo;
        // A grenade counts as owned while the stored grenade count is above 0. Other items use
        // their owned flag.
        _isOwnedWeapon = _currentItem.isGrenade ? ArchiveData.GetInstance().GetGrenadeNum() > 0 : _currentItem.owned;

        // The weapon currently on trial is shown and handled as owned, so clicking it equips
        // rather than buys.
        if (weaponInfo.type.DisplayName == WeaponManager.Instance.TryWeaponName()) {
            _isOwnedWeapon = true;
        }

        _weaponIconImg.sprite = _currentItem.whiteGunSprite;
        _weaponNameTxt.text = _currentItem.type.DisplayName;

        _weaponIconImg.color = _isOwnedWeapon ? Color.white : _unOwnedColor;
        _weaponNameTxt.color = _isOwnedWeapon ? Color.white : _unOwnedColor;
        if (_weaponNameTxt.GetComponent<Outline>() != null) {

            _weaponNameTxt.GetComponent<Outline>().effectColor =
                _isOwnedWeapon ? Color.white : _unOwnedColor;
        }

        // The price badge appears only on guns that are not owned. Unowned non-gun items show no
        // price.
        _buyTipsAndPriceImg.gameObject.SetActive(_currentItem.isGun && !_isOwnedWeapon);
        if (_buyTipsAndPriceImg.gameObject.activeSelf) {
            _buyTipsAndPriceImg.gameObject.GetComponentInChildren<Text>(true).text = "$" + _currentItem.uPrice;
        }
    }

    void OnClickEquipBuy(bool isBought = false) {
        if (_isOwnedWeapon) {
            GameManager.Instance._vp_player.FPPlayer.SetWeaponByName.Try(_currentItem.type.DisplayName);
            if (isBought) {
                int clipSize = _currentItem.bulletNum;
                int clipBulletCount = GameManager.Instance._vp_player.FPPlayer.CurrentWeaponClipCount.Get();
                int ammoBulletCount = GameManager.Instance._vp_player.FPPlayer.CurrentWeaponAmmoCount.Get();
                // Tops the total rounds up to bulletNum. Example: bulletNum 90 with 30 in the clip
                // and 20 in reserve adds 40. Nothing is added when the player already holds at
                // least that many.
                if (clipSize - ammoBulletCount - clipBulletCount > 0) {
                    GameManager.Instance.AddWeaponUnits(_currentItem, clipSize - ammoBulletCount - clipBulletCount);
                }
            }

            // Only genuinely owned guns are remembered as last used, so a trial weapon equipped
            // through the override above is not saved.
            if (_currentItem.owned && _currentItem.isGun) {
                PlayerPrefs.SetString("LastUsedWeaponDisplayName", _currentItem.type.DisplayName);
            }
            WeaponChooseInGame.instance.HideChoosePlane();
        } else if (!_isOwnedWeapon && _currentItem.productId != null && _currentItem.productId != string.Empty) {
            PurchaseManage.instance.BuyProduct(_currentItem.productId);
        }
    }

    void OnCostMoneySuccess(string productId) {

        if (productId == _currentItem.productId) {
            PlayFabManager.instance.TriggerCustomEvent(Analytics.buyPackageWeapon + "_Game_" + _currentItem.type.DisplayName);
            if (_currentItem.isGrenade) {
                // Sets the grenade count to the package size; it does not add to the current
                // count.
                ArchiveData.GetInstance().SetGrenadeNum(_currentItem.grenadeBeSoldNum_Money);
                GameManager.Instance._weaponHandle.DealGrenadeState();
            }
            GameObject.Find("Player").GetComponent<vp_WeaponHandler>().UpdateWeaponItemState(_currentItem);
            _currentItem.owned = true;
            WeaponManager.Instance.Save2File(false);
            InitInfo(_currentItem);
            // The InitInfo call just before this sets _isOwnedWeapon to true. This call therefore
            // takes the equip branch with the ammo top-up instead of buying again.
            OnClickEquipBuy(true);
        }
    }
    // Update is called once per frame
    void Update() {

    }
}
