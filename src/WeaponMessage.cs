/*
 * Plain data record pairing a weapon name with description strings, one field per language
 * variant.
 */
using UnityEngine;
using DG.Tweening;
using LitJson;
using TelneDor.Services.Promotion;
using UnityEngine.UI;

public class WeaponMessage
{
    public string weaponName;
    public string chinese_Des;
    public string chinese_Des_Tra;
    public string english_Des;
    public string japanese_Des;
    public string portuguese_Des;
}
