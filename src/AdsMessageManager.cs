/*
 * Data shapes that LitJson's JsonMapper fills from the promotion server reply: a version plus an
 * item list, each item holding text and URLs. PromotionManager sets each item's two textures after
 * downloading them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using TelneDor.Services.Promotion;

public class AdJsonData
{
    public int version;
    public List<AdsMessageItem> itemlist;
}

public class AdsMessageItem
{
    public string platform;
    public string name;
    public string promotiontext;
    public string url;
    public string iconurl;
    public string icontext;
    public string lang;
    public string promotionimageurl;

    public Texture2D iconTexture;
    public Texture2D promotionTexture;
}
