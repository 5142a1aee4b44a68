/*
 * Holds the string names of analytics events as static fields; the class keeps no state and its
 * constructor does nothing.
 */
using UnityEngine;

public class Analytics
{
	public Analytics ()
	{
	}
    //Watch RewardVideoAds Times
    public static string watchRewardVideoAds = "Event_WatchRewardVideoAds";
    public static string watchVideoAdsSuccess = "Event_WatchVideoAdsSuccess";
    public static string playMapLevel = "Event_PlayMapLevel";
    public static string playMapLevelSuccess = "Event_PlayMapLevelSuccess";
    public static string shopBuyCostMoney = "Event_Buy_Shop";
    public static string buyPackageWeapon = "Event_Buy_PackageWeapon";

    public static string unlockMapLevelPlane = "Event_Unlock_MapLevelPlane";

    /// <summary>
    /// These two names end in an underscore, so a suffix can be appended to them.
    /// </summary>
    public static string startPlayMapEvent = "Event_Start_Play_Map_";
    public static string endPlayMapEvent = "Event_GameEnd_Play_Map_";
}
