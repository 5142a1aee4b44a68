/*
 * Panel that offers a weapon try in exchange for a rewarded video. SetTryWeaponIndex shows the
 * weapon and resets the state, and the watch-ads click plays the video. On success it records the
 * trial weapon, flags a reward on UIFinish and reveals the weapon icon.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TryWeaponPlane : MonoBehaviour
{
    public Image _weaponIcon;
    public Text _weaponName, _congratulations, _grenadeNumTxt;

    public Button _watchAdsBtn;

    WeaponItem _weaponItem;

    bool _isTryWeapon;
    float _middleAmount = 5f, _totalWaitTime = 5f;

    void Awake()
    {
        EventTriggerListener.OnClickAddListener(_watchAdsBtn, OnClickWatchAds, true);
    }

    public void SetTryWeaponIndex(WeaponItem weapon, bool isNoUseWeapon = false)
    {
        _grenadeNumTxt.gameObject.SetActive(false);
        _isTryWeapon = false;
        _weaponItem = weapon;
        _weaponIcon.sprite = Sprite.Create(_weaponItem.type.Icon, new Rect(0, 0, _weaponItem.type.Icon.width, _weaponItem.type.Icon.height), Vector2.zero);
        _weaponName.text = _weaponItem.type.DisplayName;

        // isNoUseWeapon true shows the icon and hides the ads button, and false does the reverse.
        _weaponIcon.gameObject.SetActive(isNoUseWeapon ? true : false);
        _watchAdsBtn.gameObject.SetActive(isNoUseWeapon ? false : true);
    }

    /// <summary>
    /// 点击观看广告
    /// </summary>
    void OnClickWatchAds()
    {
        // After a successful reward, further clicks do nothing until SetTryWeaponIndex resets the
        // flag.
        if (_isTryWeapon)
        {
            return;
        }
        AdIronSourcesManager.instance.ShowRewardVideo(success =>
        {
            if (success)
            {
                UIFinish.instance.isHasReward = true;
                ArchiveData.GetInstance().SetPlayerTryWeaponName(_weaponItem.type.DisplayName);
                _isTryWeapon = true;
                _watchAdsBtn.gameObject.SetActive(false);
                _weaponIcon.gameObject.SetActive(true);
                _grenadeNumTxt.gameObject.SetActive(_weaponItem.type.DisplayName == "Grenade");

                if (_weaponItem.name == "Grenade")
                {
                    // Grants a fixed 5 grenades: a stock of 3 becomes 8.
                    int finalNum = ArchiveData.GetInstance().GetGrenadeNum() + 5;
                    ArchiveData.GetInstance().SetGrenadeNum(finalNum);
                }

                // Starts the label at three times its size and shrinks it to normal over 0.7 s
                // with an InOutBack ease.
                _congratulations.transform.localScale = Vector3.one * 3f;
                _congratulations.transform.DOScale(1f, 0.7f).SetEase(DG.Tweening.Ease.InOutBack);
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
