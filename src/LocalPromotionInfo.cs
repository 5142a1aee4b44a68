using System;
using UnityEngine;

/// <summary>
/// One bundled more-games entry; adsId is the store package id.
/// </summary>
[Serializable]
public class LocalPromotionInfo
{
    public Texture2D adsIcon;
    public string adsName;
    public string adsId;
}
