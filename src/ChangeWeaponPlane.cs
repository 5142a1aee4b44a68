/*
 * Shows the player's weapons on a profile panel. Each enable takes the weapon list from
 * WeaponManager, grows a pooled list of WeaponItem_Profile cells under the grid to at least that
 * count, then activates and fills one cell per weapon in list order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChangeWeaponPlane : MonoBehaviour {
    private GridLayoutGroup _weaponContent;
    public WeaponItem_Profile _weaponItemPrefab;

    List<WeaponItem> _weaponList = new List<WeaponItem>();
    List<WeaponItem_Profile> _profileWeaponItemList = new List<WeaponItem_Profile>();

    private void Awake()
    {
        _weaponContent = GameUtility.FindDeepChild<GridLayoutGroup>(gameObject, "GridLayoutGroup_WeaponContent");
    }

    void OnEnable()
    {
        // Refreshed on every enable, so weapons added since the last opening appear.
        _weaponList = WeaponManager.Instance.weapons;

        UpdateWeaponListInfos();
    }

    private void OnDisable()
    {
        
    }

    private void OnClickBackBtn()
    {
        SelfProfile.instance.ShowSelfInfoPlane();
        gameObject.SetActive(false);
    }



    public void UpdateWeaponListInfos()
    {
        // The pool must be grown first, because the loop below indexes a cell for every weapon.
        CreateWeaponItem_Profile();
        int nNum = 0;
        foreach (WeaponItem _weaponItem in _weaponList)
        {
            _profileWeaponItemList[nNum].gameObject.SetActive(true);
            _profileWeaponItemList[nNum].InitInfo(_weaponItem);
            nNum++;
        }
    }

    private void CreateWeaponItem_Profile()
    {
        if (_weaponItemPrefab == null) return;

        int nTargetNum = _weaponList.Count;
        int nCurrentNum = _profileWeaponItemList.Count;
        // Only the difference is instantiated: 6 weapons and 4 cells give 2 new cells; zero or a
        // negative difference creates none.
        for (int i = 0; i < nTargetNum - nCurrentNum; i++)
        {
            WeaponItem_Profile _item = Instantiate(_weaponItemPrefab);

            // Local transform values are reset after parenting, because SetParent keeps the world
            // position by default.
            _item.transform.SetParent(_weaponContent.transform);
            _item.transform.localScale = Vector3.one;
            _item.transform.localPosition = Vector3.zero;
            _item.transform.localEulerAngles = Vector3.zero;

            _profileWeaponItemList.Add(_item);
        }

    }

    void Update()
    {
        
    }
}
