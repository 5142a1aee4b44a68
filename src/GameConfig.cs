/*
 * Holds static read-only game-wide settings: reference aspect ratio, target frame rate, debug and
 * FPS-display switches, per-platform store links for more games and for rating, the video reward
 * amount, map and per-map level counts, ad pacing and a corner-mark switch.
 */
using UnityEngine;

public class GameConfig {
    //屏幕标准比例
    public static readonly float standard_aspect = 16.0f / 9.0f;
    //是否开启打印信息的开关
    public static readonly bool isDebuged = true;
    public static readonly bool isShowFps = false;
    public static readonly int targetFrameRate = 50;
    private static readonly string s_iOSId = "YOUR_IOS_APP_ID";
    public static readonly string MoreGameAndroidUrl = "https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID";
    public static readonly string MoreGameIOSUrl = "itms-apps://itunes.apple.com/app/id" + s_iOSId;
    public static readonly string RateGameAndroidUrl = "https://play.google.com/store/apps/developer?id=Example+Studio";
    public static readonly string RateGameIosUrl = "itms-apps://itunes.apple.com/app/id" + s_iOSId;

    public static readonly int watchVideoRewardNum = 1000;
    public static readonly int totalMapNum = 7 ;
    public static readonly int eachMapLevelCount = 40   ;
    public static readonly int interAdsToVideoAdsPer = 3; //就是比如3的话，前俩次是插屏，第三次是视屏广告
    public static readonly bool isShowCornerMark = false;//右上角几个个标记是否显示的选项
    /// <summary>
    /// The only field without readonly, so other code can overwrite it at run time.
    /// </summary>
    public static float realScreenWidth = 1334.0f;

}
