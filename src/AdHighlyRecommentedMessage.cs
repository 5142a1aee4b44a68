/*
 * Plain data record for one recommended app: package name, image URL, store links, a loaded sprite
 * and an item version; it has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using TelneDor.Services.Promotion;

public class AdHighlyRecommentedMessage
{
    public string recommentedPackageName = "com.example.recommended";
    public string imageUrl = string.Empty;
    public string openDeveloperUrl = "market://search?q=pub:Sample Studio";
    public string openAppUrl = "market://details?id=";

    public Sprite imageSprite;
    public int oldItemVersion;
}
