/*
 * Syncs the player's save between local storage and PlayFab user data under a numeric version.
 * SaveCloudData gathers values from PlayerPrefs and ArchiveData, builds a JSON object by hand and
 * uploads it once PlayFabManager's isFirstDownDownData flag is set. DealPlayFabSavedData takes
 * fetched user data. If the entry is missing, it uploads local data. If the cloud version is
 * higher, it overwrites every local field and raises refresh events. If the local version is
 * higher, it uploads.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System;

public class GamePlayData {

    /// <summary>
    /// These key names must match those written literally in SaveCloudData's format string;
    /// renaming one means changing both.
    /// </summary>
    static string savedDataVersion = "SavedDataVersion";
    static string weapon = "Weapon";
    static string money = "PlayerMoney";
    static string mapLevel = "PlayerMapLevel";
    static string mapIsUnlocked = "MapIsUnlocked";
    static string headshotNum = "HeadshotNum";
    static string killNum = "KillNum";
    static string headIndex = "HeadIndex";
    static string isNoAds = "IsNoAds";
    static string isNeedDownLoadLeaderboard = "IsNeedDownLoadLeaderboard";
    static string grenadeNum = "Grenade";

    public static void SaveCloudData()
    {
        int localSavedVersion = ArchiveData.GetInstance().GetLocalSavedVersion();
        // Each save made while this flag is set raises the local version by one, so it passes the
        // version last loaded from the cloud.
        if (PlayFabManager.instance != null && PlayFabManager.instance.isFirstDownDownData)
        {
            localSavedVersion += 1;
            ArchiveData.GetInstance().SetLocalSavedVersion(localSavedVersion);
        }


        // These locals hide the static key names of the same spelling for the rest of this method.
        string weapon = PlayerPrefs.GetString("weapon");
        int money = ArchiveData.GetInstance().GetPlayerMoney();
        string mapLevelDatas = string.Empty;
        string mapIsUnlockedDatas = string.Empty;
        int headshotNum = ArchiveData.GetInstance().GetHeadshotNum();
        int killNum = ArchiveData.GetInstance().GetKillNum();
        int headIndex = ArchiveData.GetInstance().GetSelfHeadSpriteIndex();
        int isNoAds = ArchiveData.GetInstance().GetIsCostMoney();
        int isNeedDownLoadLeaderboard = ArchiveData.GetInstance().GetIsNeedDownLoadLeaderboard();
        int grenadeNum = ArchiveData.GetInstance().GetGrenadeNum();
        int totalMapLevelNum = GameConfig.totalMapNum;
        // Both lists are comma-joined per map, e.g. with 6 maps "2,5,1,0,0,3"; maps 1 to 4 are
        // always written as unlocked ("1"), whatever is stored.
        for (int i = 1; i <= totalMapLevelNum; i++)
        {
            mapLevelDatas += (i == 1 ? string.Empty : ",") + ArchiveData.GetInstance().GetMapLevel("ChooseMapBtn" + i).ToString();
            mapIsUnlockedDatas += (i == 1 ? string.Empty : ",") + (i < 5 ? "1" : ArchiveData.GetInstance().GetIsUnLockedNum("ChooseMapBtn" + i).ToString());
        }

        // A version of zero or below is sent as 1.
        int todateSaveVersion = localSavedVersion > 0 ? localSavedVersion : 1;

        // The weapon and both map lists go in as quoted strings, the rest as bare numbers; the
        // outer braces are added on the next line because string.Format would read them as
        // placeholders.
        string Jsonstring = string.Format("\"SavedDataVersion\":{0}, \"Weapon\":\"{1}\",\"PlayerMoney\":{2}, \"PlayerMapLevel\":\"{3}\", \"MapIsUnlocked\":\"{4}\",\"HeadshotNum\":{5},\"KillNum\":{6},\"HeadIndex\":{7},\"IsNoAds\":{8},\"IsNeedDownLoadLeaderboard\":{9},\"Grenade\":{10}", todateSaveVersion, weapon, money, mapLevelDatas, mapIsUnlockedDatas, headshotNum, killNum,headIndex,isNoAds,isNeedDownLoadLeaderboard, grenadeNum);
        string uploadData ="{"+ Jsonstring+"}";

        if (PlayFabManager.instance != null && PlayFabManager.instance.isFirstDownDownData)
        {
            PlayFabManager.instance.UpdateUserPublisherData_Client(PlayFabManager.instance.csPlayerData, uploadData);
        }
        else
        {
            Debug.Log("Cannot Upload Data");
        }
    }

    public static void DealPlayFabSavedData(GetUserDataResult resultData)
    {
        string csPlayerDataKey = PlayFabManager.instance.csPlayerData;
        int localSavedVersion = ArchiveData.GetInstance().GetLocalSavedVersion();
        // With no data or no entry for the key, the local state is uploaded as the first cloud
        // copy.
        if (resultData.Data == null || !resultData.Data.ContainsKey(csPlayerDataKey))
        {
            Debug.Log("SavedData                                        1");
            SaveCloudData();
        }
        else
        {
            Debug.Log("DealPlayFabSavedData    DealPlayFabSavedData     " + csPlayerDataKey);
            foreach (var item in resultData.Data)
            {
                if (item.Key == csPlayerDataKey)
                {
                    PlayFab.Json.JsonObject jsonResult = PlayFab.Json.PlayFabSimpleJson.DeserializeObject<PlayFab.Json.JsonObject>(item.Value.Value, null);

                    // int.Parse throws if the stored version is not a whole number.
                    int savedVersion = int.Parse(jsonResult[savedDataVersion].ToString());

                    Debug.Log("DealPlayFabSavedData localVersion " + localSavedVersion + "   savedVersion  " + savedVersion);
                    // Only a strictly newer cloud copy replaces local data; equal versions change
                    // nothing but the recorded version below.
                    if (localSavedVersion < savedVersion)
                    {
                        //Deal with the Weapon
                        string weaponString = jsonResult[weapon].ToString();
                        PlayerPrefs.SetString("weapon", weaponString);
                        // Weapons are rebuilt after the new weapon string is stored.
                        WeaponManager.Instance.InitWeapon();


                        //Deal with the Money
                        int playerMoney = int.Parse(jsonResult[money].ToString());
                        ArchiveData.GetInstance().SetPlayerMoney(playerMoney);
                        //Deal with the mapLevel
                        string mapLevels = jsonResult[mapLevel].ToString();
                        Debug.Log(mapLevels + "  mapLevels");
                        string[] mapLevelArray = mapLevels.Split(',');
                        int startIndex = 1;
                        // An entry that fails to parse is skipped without advancing the index, so
                        // "3,,5" sets map 1 to 3 and map 2 to 5; entries past the map count are
                        // still stored.
                        foreach (string mapLevelUnit in mapLevelArray)
                        {
                            int mapLevelVal = 0;
                            if (int.TryParse(mapLevelUnit, out mapLevelVal))
                            {
                                ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn" + startIndex, mapLevelVal);
                                startIndex++;
                            }
                        }

                        //Deal with the mapIsUnlocked
                        string mapIsUnlockeds = jsonResult[mapIsUnlocked].ToString();
                        Debug.Log(mapIsUnlockeds + "  maplocks");
                        string[] mapIsUnlockedArray = mapIsUnlockeds.Split(',');
                        int unlockStartIndex = 1;
                        foreach (string mapIsUnlockedUnit in mapIsUnlockedArray)
                        {
                            int mapIsUnLockedVal = 0;
                            if (int.TryParse(mapIsUnlockedUnit, out mapIsUnLockedVal))
                            {
                                ArchiveData.GetInstance().SetIsUnLockedNum("ChooseMapBtn" + unlockStartIndex, mapIsUnLockedVal);
                                unlockStartIndex++;
                            }
                        }

                        //headshotNum
                        int playerHeadNum = int.Parse(jsonResult[headshotNum].ToString());
                        ArchiveData.GetInstance().SetHeadshotNum(playerHeadNum);

                        //killNum
                        int playerKillNum = int.Parse(jsonResult[killNum].ToString());
                        ArchiveData.GetInstance().SetKillNum(playerKillNum);

                        //Deal with head
                        int playerHeadIndex = int.Parse(jsonResult[headIndex].ToString());
                        ArchiveData.GetInstance().SetSelfHeadSpriteIndex(playerHeadIndex);


                        //Deal with no ads
                        int isNoAdsFlag = int.Parse(jsonResult[isNoAds].ToString());
                        ArchiveData.GetInstance().SetIsCostMoney(isNoAdsFlag);

                        int isNeedDownLoadLeaderboardFlag = int.Parse(jsonResult[isNeedDownLoadLeaderboard].ToString());
                        ArchiveData.GetInstance().SetIsNeedDownLoadLeaderboard(isNeedDownLoadLeaderboardFlag);
                        
                        //Deal with the grenade
                        int grenade = int.Parse(jsonResult[grenadeNum].ToString());
                        ArchiveData.GetInstance().SetGrenadeNum(grenade);

                        // Taking the cloud's version means the next save raises it from there.
                        ArchiveData.GetInstance().SetLocalSavedVersion(savedVersion);
                        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent(EventStringEnum.OnSelfInfoChanged);
                        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent(EventStringEnum.OnUnlockMapByMoney);
                        //Update Money Num
                        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<int>(EventStringEnum.OnMoneyNumChanged, 0);
                    }
                    else if (localSavedVersion > savedVersion)
                    {
                        // A local copy with a higher version is pushed up instead of being
                        // overwritten.
                        SaveCloudData();
                    }


                    // Recorded whenever the entry is found, whichever branch ran.
                    PlayFabManager.instance.playfabDataSavedVersion = savedVersion;
                }
            }
        }
    }
}
