/*
 * Serializable record for one shop entry: id, name, icon, gun flag, 1–3 stability and zoom
 * ratings, a price, and the size and price of an optional magazine pack.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopItem
{
    public int Id;
    public string Name;

    public Texture2D Icon;

    public bool IsGun;

    public bool NeedBuySubMat; //是否需要购买弹夹包

    public Texture2D MatPackageIcon; //弹夹包图标

    [Range(1, 3)] public int Stability = 1; //后座力
    [Range(1, 3)] public int MaxZoom = 1; //放大等级

    public int Price = 500;
    public int SubMatPackageSize = 1; //弹夹数量
    public int SubMatPackagePrice = 500; //弹夹包价格
}
