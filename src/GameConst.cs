/*
 * Keeps session state in a lazily created singleton: the selected map name and level, enemy counts
 * and an end flag. It also holds a registry of weapon data keyed by weapon name. GetSceneName
 * turns the selected map name into a scene name. CheckIsLocked decides map availability from
 * ArchiveData: a stored unlock flag, or else the sum of levels reached on all earlier maps.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameConst {
    public bool isGameEnd;
    private static GameConst instance = null;
    static Dictionary<string, int> rv;
    public string mapProdutId = "com.map.unlock";
    public int enemyStartCount = 2;
    public int enemyMaxCount = 12;
    public string currentMapName = string.Empty;
    public int currentMapLevel = 1;
    public static GameConst GetInstance() {
        if (instance == null) {
            instance = new GameConst();
        }
        return instance;
    }


    public string GetSceneName() {
        // Any name outside ChooseMapBtn1–7, including the empty initial value, falls to the
        // default case and loads cs4.
        string sceneName = "cs2";
        switch (currentMapName) {
            case "ChooseMapBtn1":
                sceneName = "cs4";
                break;
            case "ChooseMapBtn2":
                sceneName = "cs2";
                break;
            case "ChooseMapBtn3":
                sceneName = "cs3";
                break;
            case "ChooseMapBtn4":
                sceneName = "cs1";
                break;
            case "ChooseMapBtn5":
                sceneName = "cs5";
                break;
            case "ChooseMapBtn6":
                sceneName = "cs6";
                break;
            case "ChooseMapBtn7":
                sceneName = "cs7";
                break;
            default:
                sceneName = "cs4";
                break;
        }
        return sceneName;
    }

    Dictionary<string, WeaponMessage> weaponMessageDeci = new Dictionary<string, WeaponMessage>();


    public Dictionary<string, WeaponMessage> WeaponMessageDeci {
        get {
            return weaponMessageDeci;
        }
    }

    /// <summary>
    /// Without an unlock flag, maps 1–4 are never locked. From map 5 on, a map stays locked while
    /// the summed levels of all earlier maps are below (mapIndex − 1) × eachMapLevelCount / 2.
    /// Example with 40 levels per map: map 5 needs 4 × 40 / 2 = 80, so maps 1–4 at levels 30, 25,
    /// 20 and 1 (sum 76) leave it locked.
    /// </summary>
    public bool CheckIsLocked(int mapIndex) {
        int isUnlocked = ArchiveData.GetInstance().GetIsUnLockedNum("ChooseMapBtn" + mapIndex);
        if(isUnlocked == 1) {    //如果被新设置为解锁了，那就是已解锁，为1
            return false;
        }
        bool result = false;
        if(mapIndex > 4) {
            int mapCount = MapLevelPlane.instance._mapList.Count;
            int unLockLevelNum = DownMapIndexUnlockLevelNum(mapIndex);
            result = unLockLevelNum < (mapIndex - 1) * GameConfig.eachMapLevelCount / 2;
        }

        return result;
    }

    public int DownMapIndexUnlockLevelNum(int mapIndex) {
        int result = 0;
        for(int i = 1; i < mapIndex; i++) {
            // Unplayed maps contribute 1 through GetMapLevel's default, so the sum for map n is at
            // least n − 1.
            result += ArchiveData.GetInstance().GetMapLevel("ChooseMapBtn" + i);
        }
        return result;
    }

    public void AddWeaponMessageDeci(WeaponMessage wm) {
        // The first registration wins. A later WeaponMessage with the same weaponName is ignored
        // rather than replacing it.
        if(!weaponMessageDeci.ContainsKey(wm.weaponName)) {
            weaponMessageDeci.Add(wm.weaponName, wm );
        }
    }

}
