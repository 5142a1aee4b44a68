// Stand-in for UFPS's player event handler: the player's health, death, weapon and ammo as UFPS-style events.
using System;
using UnityEngine;

/// <summary>
/// A value read (and, for health, written) through the player's event handler.
/// </summary>
public class vp_Value<V>
{
    readonly Func<V> get;
    readonly Action<V> set;

    internal vp_Value(Func<V> get, Action<V> set)
    {
        this.get = get;
        this.set = set;
    }

    public V Get()
    {
        return get();
    }

    internal void Set(V value)
    {
        set(value);
    }
}

/// <summary>
/// A request that answers at once.
/// </summary>
public class vp_Message<V, R>
{
    readonly Func<V, R> send;

    internal vp_Message(Func<V, R> send)
    {
        this.send = send;
    }

    public R Try(V value)
    {
        return send(value);
    }
}

/// <summary>
/// A state that is on until stopped; a stop may block the next start for a while.
/// </summary>
public class vp_Activity
{
    float blockedUntil;

    public bool Active { get; private set; }

    internal bool TryStart()
    {
        if (Active || Time.time < blockedUntil)
        {
            return false;
        }
        Active = true;
        return true;
    }

    public void Stop(float blockTime)
    {
        Active = false;
        blockedUntil = Time.time + blockTime;
    }
}

/// <summary>
/// An activity started with an argument that takes no time here, such as a weapon switch.
/// </summary>
public class vp_Activity<V>
{
    readonly Func<V, bool> start;

    internal vp_Activity(Func<V, bool> start)
    {
        this.start = start;
    }

    public bool TryStart(V argument)
    {
        return start(argument);
    }
}

/// <summary>
/// Lives on the Player object beside vp_WeaponHandler and vp_PlayerInventory, whose state the
/// weapon and ammo events read. Weapon index 0 means no weapon.
/// </summary>
public class vp_PlayerEventHandler : MonoBehaviour
{
    public readonly vp_Value<float> Health;
    public readonly vp_Activity Dead = new vp_Activity();
    public readonly vp_Activity Attack = new vp_Activity();
    public readonly vp_Value<int> CurrentWeaponIndex;
    /// <summary>Rounds loaded in the current weapon.</summary>
    public readonly vp_Value<int> CurrentWeaponAmmoCount;
    /// <summary>Units of the current weapon's ammunition carried in the inventory.</summary>
    public readonly vp_Value<int> CurrentWeaponClipCount;
    public readonly vp_Activity<int> SetWeapon;
    public readonly vp_Message<string, bool> SetWeaponByName;
    /// <summary>Takes { item type, amount }.</summary>
    public readonly vp_Message<object[], bool> AddItem;

    float health = 100f;

    public vp_PlayerEventHandler()
    {
        Health = new vp_Value<float>(() => health, value => health = value);
        CurrentWeaponIndex = new vp_Value<int>(() => Weapons.CurrentWeaponIndex, null);
        CurrentWeaponAmmoCount = new vp_Value<int>(() => Inventory.GetCount(Weapons.CurrentWeapon), null);
        CurrentWeaponClipCount = new vp_Value<int>(() => Inventory.GetCount(Weapons.CurrentAmmoType), null);
        SetWeapon = new vp_Activity<int>(index => Weapons.SetWeapon(index));
        SetWeaponByName = new vp_Message<string, bool>(name => Weapons.SetWeaponByName(name));
        AddItem = new vp_Message<object[], bool>(args => Inventory.AddItem(args));
    }

    vp_WeaponHandler Weapons
    {
        get { return GetComponent<vp_WeaponHandler>(); }
    }

    vp_PlayerInventory Inventory
    {
        get { return GetComponent<vp_PlayerInventory>(); }
    }
}
