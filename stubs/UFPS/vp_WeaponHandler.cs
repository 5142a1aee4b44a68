// Stand-in for UFPS's weapon handler, with the game's extensions (UpdateWeaponItemState, DealGrenadeState).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's weapons are the types of WeaponManager's list, in its order: weapon index i is
/// weapons[i - 1], and 0 is no weapon. Only weapons the inventory carries can be wielded.
/// </summary>
public class vp_WeaponHandler : MonoBehaviour
{
    internal int CurrentWeaponIndex { get; private set; }

    public vp_PlayerEventHandler m_PlayerHandle
    {
        get { return GetComponent<vp_PlayerEventHandler>(); }
    }

    static List<WeaponItem> Items
    {
        get { return WeaponManager.Instance != null && WeaponManager.Instance.weapons != null ? WeaponManager.Instance.weapons : new List<WeaponItem>(); }
    }

    internal static WeaponItem ItemOf(vp_ItemType type)
    {
        return Items.Find(item => item.type == type);
    }

    vp_PlayerInventory Inventory
    {
        get { return GetComponent<vp_PlayerInventory>(); }
    }

    internal vp_ItemType CurrentWeapon
    {
        get { return CurrentWeaponIndex > 0 ? Items[CurrentWeaponIndex - 1].type : null; }
    }

    internal vp_ItemType CurrentAmmoType
    {
        get { return CurrentWeaponIndex > 0 ? Items[CurrentWeaponIndex - 1]._bulletType : null; }
    }

    /// <summary>
    /// The match starts with the owned guns, the weapon on trial and the saved grenades, wielding
    /// the last used weapon or else the first one carried.
    /// </summary>
    void Start()
    {
        foreach (WeaponItem item in Items)
        {
            if (!item.isGrenade && (item.owned || item.type.DisplayName == WeaponManager.Instance.TryWeaponName()))
            {
                UpdateWeaponItemState(item);
            }
        }
        DealGrenadeState();
        if (!SetWeaponByName(PlayerPrefs.GetString("LastUsedWeaponDisplayName")))
        {
            for (int i = 1; i <= Items.Count && !SetWeapon(i); i++)
            {
            }
        }
    }

    /// <summary>
    /// UFPS refuses the weapon already wielded, an index out of range and a weapon not carried.
    /// </summary>
    internal bool SetWeapon(int index)
    {
        if (index < 0 || index > Items.Count || index == CurrentWeaponIndex || (index > 0 && !Inventory.HaveItem(Items[index - 1].type)))
        {
            return false;
        }
        CurrentWeaponIndex = index;
        return true;
    }

    internal bool SetWeaponByName(string name)
    {
        int index = Items.FindIndex(item => item.type.DisplayName == name && Inventory.HaveItem(item.type));
        return index >= 0 && SetWeapon(index + 1);
    }

    /// <summary>
    /// A bought weapon joins the inventory (loaded, as TryGiveItem gives it).
    /// </summary>
    public void UpdateWeaponItemState(WeaponItem item)
    {
        Inventory.TryGiveItem(item.type, 0);
    }

    /// <summary>
    /// The grenade weapon holds the saved grenade count; it is carried once any are saved.
    /// </summary>
    public void DealGrenadeState()
    {
        WeaponItem grenade = Items.Find(item => item.isGrenade);
        int count = ArchiveData.GetInstance().GetGrenadeNum();
        if (grenade != null && (count > 0 || Inventory.HaveItem(grenade.type)))
        {
            Inventory.SetCount(grenade.type, count);
        }
    }
}
