/*
 * Builds the in-game weapon selection panel from WeaponManager's weapon list.
 * UpdateWeaponListInfos splits the weapons into owned and unowned, lays out one pooled item view
 * per weapon across two grids, and fills each view through InitInfo. Views are created once and
 * reused on later refreshes. A press on the panel background closes the panel and tells
 * GameManager, which clears its flag and refreshes the list again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WeaponChooseInGame : MonoBehaviour,IPointerDownHandler
{
    public static WeaponChooseInGame instance = null;

    private GridLayoutGroup _ownedWeaponContent;
    private GridLayoutGroup _unownedWeaponContent;
    private List<WeaponItem> _weaponList = new List<WeaponItem>();

    //一共拥有的武器
    private List<WeaponChooseItemInGame> _inGameWeaponItemList = new List<WeaponChooseItemInGame>();
    public WeaponChooseItemInGame _weaponItemPrefab;

    //已经拥有的武器
    private List<WeaponItem> _ownedWeaponItemList = new List<WeaponItem>();

    //未拥有的武器
    private List<WeaponItem> _unOwnedWeaponItemList = new List<WeaponItem>();

    private void Awake()
    {
        instance = this;
        _ownedWeaponContent = GameUtility.FindDeepChild<GridLayoutGroup>(gameObject, "GridLayOutGroup");
        _unownedWeaponContent = GameUtility.FindDeepChild<GridLayoutGroup>(gameObject, "GridLayOutGroup_Unowned");
    }

    public void UpdateWeaponListInfos()
    {
        // This holds WeaponManager's list itself, not a copy, so the refresh reads ownership as it
        // is now.
        _weaponList = WeaponManager.Instance.weapons;
        _ownedWeaponItemList.Clear();
        _unOwnedWeaponItemList.Clear();

        //分类
        foreach (var v in _weaponList)
        {
            //手雷需要计算是否还有手雷
            if (v.owned || (v.isGrenade && ArchiveData.GetInstance().GetGrenadeNum() > 0))
            {
                _ownedWeaponItemList.Add(v);
            }
            else
            {
                _unOwnedWeaponItemList.Add(v);
            }
        }

        //未购买的武器排序一下
        if (_unOwnedWeaponItemList.Count > 0)
        {
            // Highest price first: prices 100, 500 and 300 sort to 500, 300, 100.
            _unOwnedWeaponItemList.Sort((WeaponItem w1,WeaponItem w2)=> 
            {
                return w2.price.CompareTo(w1.price);
            });
        }

        // Views are made only while the pool is empty, one per weapon in the list at that time.
        if (_inGameWeaponItemList.Count < 1)
        {
            CreateWeaponChooseItemInGame();
        }

        // index keeps counting through both loops, so owned weapons take the first views and
        // unowned weapons the rest; there must be at least as many views as weapons.
        int index = 0;
        foreach (var v in _ownedWeaponItemList)
        {
            _inGameWeaponItemList[index].gameObject.SetActive(true);
            _inGameWeaponItemList[index].transform.SetParent(_ownedWeaponContent.transform);
            _inGameWeaponItemList[index].InitInfo(v);

            index++;
        }

        foreach (var v in _unOwnedWeaponItemList)
        {
            _inGameWeaponItemList[index].gameObject.SetActive(true);
            _inGameWeaponItemList[index].transform.SetParent(_unownedWeaponContent.transform);
            _inGameWeaponItemList[index].InitInfo(v);
            index++;
        }
    }

    private void CreateWeaponChooseItemInGame()
    {
        if (_weaponItemPrefab == null)
        {
            return;
        }

        // Creates only the difference between the weapon count and the views already made, placing
        // new views in the owned grid with a reset transform.
        int count = _weaponList.Count;
        int hasCreateCount = _inGameWeaponItemList.Count;

        //差几个创建几个
        for (int i = 0; i < count - hasCreateCount; i++)
        {
            WeaponChooseItemInGame targetWeaponItem = Instantiate(_weaponItemPrefab);
            targetWeaponItem.transform.SetParent(_ownedWeaponContent.transform);
            targetWeaponItem.transform.localScale = Vector3.one;
            targetWeaponItem.transform.localPosition = Vector3.zero;
            targetWeaponItem.transform.localEulerAngles = Vector3.zero;
            _inGameWeaponItemList.Add(targetWeaponItem);
        }
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        //如果是第一个背景
        if (eventData.pointerCurrentRaycast.gameObject.name == gameObject.name)
        {
            // The hit object's name must match this panel's name, so presses that land on item
            // views leave the panel open.
            HideChoosePlane();
        }
    }

    public void HideChoosePlane()
    {
        gameObject.SetActive(false);
        // GameManager deactivates the panel again, clears isShowWeaponChoosePlane and rebuilds the
        // list.
        GameManager.Instance.ShowWeaponChooseInGame(false);
    }

        // Update is called once per frame
        void Update()
    {
    }
}
