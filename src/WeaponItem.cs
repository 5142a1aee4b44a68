/*
 * ScriptableObject asset for one weapon: ownership and trial flags, a price, grenade settings, a
 * sprite, 1–3 stability and power, inventory item types, and a store product id with its displayed
 * uPrice.
 */
using UnityEngine;

public class WeaponItem : ScriptableObject
{
    /// <summary>
    /// Rewritten at runtime by WeaponManager from the saved weapon string and by WeaponItem_Profile
    /// after a purchase.
    /// </summary>
    public bool owned = false;
    public bool isCanTryWeapon = false; //是否可试用

    public int id;
    public int price = 100;

    public bool isGrenade = false;

    public int bulletNum = 0; //单次射击子弹数

    public bool isGun = true;
    public int grenadeBeSoldNum_Money = 10; //手雷抛出数量换钱

    public Sprite whiteGunSprite;


    [Range(1, 3)] public int stability = 1; //后座力

    [Range(1, 3)] public int power = 1; //单枪威力


    public vp_ItemType type;
    public vp_ItemType _bulletType;

    public string productId = string.Empty;
    public float uPrice = 1.99f;
}
