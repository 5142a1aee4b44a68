// Stand-in for UFPS's player inventory: the weapons the player carries and the ammunition units.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One count per item type: for a weapon, the rounds loaded in it (the weapon is carried while it
/// has an entry); for a vp_UnitType, the units carried.
/// </summary>
public class vp_PlayerInventory : MonoBehaviour
{
    readonly Dictionary<vp_ItemType, int> counts = new Dictionary<vp_ItemType, int>();

    /// <summary>
    /// Gives one weapon, loaded with its WeaponItem's bulletNum rounds; false if it is already
    /// carried. The id is UFPS's item id and plays no part here.
    /// </summary>
    public bool TryGiveItem(vp_ItemType itemType, int id)
    {
        if (itemType == null || counts.ContainsKey(itemType))
        {
            return false;
        }
        WeaponItem item = vp_WeaponHandler.ItemOf(itemType);
        counts[itemType] = item != null ? item.bulletNum : 0;
        return true;
    }

    public bool TryGiveUnits(vp_UnitType unitType, int amount)
    {
        if (unitType == null || amount < 0)
        {
            return false;
        }
        counts[unitType] = GetCount(unitType) + amount;
        return true;
    }

    /// <summary>
    /// args is { item type, amount }: units for a vp_UnitType, else the weapon.
    /// </summary>
    internal bool AddItem(object[] args)
    {
        vp_ItemType type = args.Length > 0 ? args[0] as vp_ItemType : null;
        vp_UnitType units = type as vp_UnitType;
        if (units != null)
        {
            return TryGiveUnits(units, args.Length > 1 ? (int)args[1] : 1);
        }
        return TryGiveItem(type, 0);
    }

    internal bool HaveItem(vp_ItemType type)
    {
        return type != null && counts.ContainsKey(type);
    }

    internal int GetCount(vp_ItemType type)
    {
        int count;
        return type != null && counts.TryGetValue(type, out count) ? count : 0;
    }

    internal void SetCount(vp_ItemType type, int count)
    {
        counts[type] = count;
    }
}
