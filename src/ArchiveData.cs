/*
 * Stores player progress and settings in Unity's PlayerPrefs through a lazily created singleton.
 * The data covers money, map levels and unlock flags, kill and headshot counts, audio and
 * sensitivity options, profile name and head index, grenade count and several int flags. Each
 * public getter and setter pair targets one fixed key, or a key built from a map name, and goes
 * through the private overloaded SetLocalArchiveData/GetLocalArchiveData helpers. Those helpers
 * choose int, float or string storage from the value's type, and booleans are stored as 1/0 ints.
 * UseMoney is the one method that does more than store: it also raises a money-changed event and
 * starts a cloud save.
 */
using UnityEngine;

public class ArchiveData {
    /// <summary>
    /// Created on the first GetInstance call. Separate instances made through the public
    /// constructor still see the same data, because all state lives in PlayerPrefs.
    /// </summary>
    private static ArchiveData instance = null;
    public ArchiveData() {

    }
    public static ArchiveData GetInstance() {
        if(instance == null) {
            instance = new ArchiveData();
        }
        return instance;
    }

    #region 枪的试用信息记录
    /// <summary>
    /// When nothing has been stored this returns the literal text "null", not a C# null, so callers
    /// must compare against that string.
    /// </summary>
    public string GetPlayerTryWeaponName() {
        //需要注意取的时候是从local里取的
        return GetLocalArchiveData( "TryWeaponString", "null" );
    }

    /// <summary>
    /// Called with no argument, this writes the same "null" text that the getter returns when the
    /// key is unset.
    /// </summary>
    public void SetPlayerTryWeaponName( string weaponName = "null" ) {
        SetLocalArchiveData( "TryWeaponString", weaponName );
    }
    #endregion

    public void SetChooseMapName( string mapName ) {
        SetLocalArchiveData( "ChooseMapName", mapName );
    }

    public string GetChooseMapName() {
        // Returns an empty string until a map has been chosen.
        return GetLocalArchiveData( "ChooseMapName", string.Empty );
    }

    #region 地图关卡的信息
    /// <summary>
    /// The map name itself is the PlayerPrefs key, so it must not collide with any other key in
    /// this class. For example, SetMapLevel("ChooseMapBtn2", 5) stores 5 under "ChooseMapBtn2".
    /// </summary>
    public void SetMapLevel( string MapName, int MapIndex ) {
        SetLocalArchiveData( MapName, MapIndex );
    }

    public int GetMapLevel( string MapName ) {
        // Defaults to 1, so an unplayed map counts as level 1 in sums such as
        // GameConst.DownMapIndexUnlockLevelNum.
        return GetLocalArchiveData( MapName, 1 );
    }


    //该地图是否已经解锁
    public int GetIsUnLockedNum( string mapName ) {
        // The prefix keeps the unlock flag apart from the level key of the same map. The value is
        // 0 when unset, and GameConst.CheckIsLocked treats only the value 1 as unlocked.
        return GetLocalArchiveData( "IsCostMapss_" + mapName, 0 );
    }

    public void SetIsUnLockedNum( string mapName, int num = 1 ) {
        SetLocalArchiveData( "IsCostMapss_" + mapName, num );
    }
    #endregion

    #region 玩家钱数、消费事件
    public void SetPlayerMoney( int num ) {
        // Negative balances are clamped to 0, so overspending through UseMoney stores 0 rather
        // than a debt.
        SetLocalArchiveData( "PlayerMoney", num < 0 ? 0 : num );
    }

    public int GetPlayerMoney() {
        return GetLocalArchiveData( "PlayerMoney", 0 );
    }

    /// <summary>
    /// Reads the balance, subtracts, stores the result through SetPlayerMoney's clamp, fires
    /// OnMoneyNumChanged carrying the old balance, and then saves to the cloud. The new balance is
    /// already stored when listeners run. Example: with a balance of 300, UseMoney(500) stores 0
    /// and dispatches 300. A negative argument adds money.
    /// </summary>
    public void UseMoney( int moneyUse ) {
        UnityEngine.Debug.Log( "MoneyChanged" );
        int money = GetPlayerMoney();
        int oldMoney = money;
        money -= moneyUse;
        SetPlayerMoney( money );
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<int>( EventStringEnum.OnMoneyNumChanged, oldMoney );
        GamePlayData.SaveCloudData();
    }
    #endregion

    #region 自己的杀敌数和爆头数
    public int GetHeadshotNum() {
        return GetLocalArchiveData( "HeadshotNum", 0 );
    }

    public void SetHeadshotNum( int num ) {
        SetLocalArchiveData( "HeadshotNum", num );
    }

    public int GetKillNum() {
        return GetLocalArchiveData( "KillNum", 0 );
    }

    public void SetKillNum( int num ) {
        SetLocalArchiveData( "KillNum", num );
    }
    #endregion

    #region 自己的国家代码
    public void SetSelfCountryCode( string countryCode ) {
        SetLocalArchiveData( "SelfCountryCode", countryCode );
    }

    public string GetSelfCountryCode() {
        return GetLocalArchiveData( "SelfCountryCode", string.Empty );
    }
    #endregion

    public int GetLastShowFacebookAdsTime() {
        return GetLocalArchiveData( "LastShowFacebookAdsTime", 0 );
    }

    public void SetLastShowFacebookAdsTime( int setTime ) {
        SetLocalArchiveData( "LastShowFacebookAdsTime", setTime );
    }

    #region 灵敏度的设置、选项（音效音乐开关）
    public void SetSensivityValue( float value ) {
        SetLocalArchiveData( "Sensivity", value );
    }

    public float GetSensivityValue() {
        // Falls back to 0.2 when no sensitivity has been saved.
        return GetLocalArchiveData( "Sensivity", 0.2f );
    }

    public void SetMusicIsOn( bool isOn ) {
        // Stored as 1 or 0 because PlayerPrefs has no boolean type.
        SetLocalArchiveData( "IsMusicOn", isOn ? 1 : 0 );
    }

    public bool GetMusicIsOn() {
        int isON = GetLocalArchiveData( "IsMusicOn", 1 );
        // An unset key reads as 1, so music starts on. Any stored value other than 1 counts as
        // off.
        return isON == 1;
    }

    public void SetSoundIsOn( bool isOn ) {
        SetLocalArchiveData( "IsSoundOn", isOn ? 1 : 0 );
    }

    public bool GetSoundIsOn() {
        // Same encoding as music: on by default, and only the value 1 means on.
        int isOn = GetLocalArchiveData( "IsSoundOn", 1 );
        return isOn == 1;
    }
    #endregion

    #region 评价游戏5星送币
    public void SetIsRateUsFiveStars( int isRated ) {
        SetLocalArchiveData( "isRated", isRated );
    }

    public int GetIsRateUsFiveStars() {
        return GetLocalArchiveData( "isRated", 0 );
    }

    #endregion

    #region 花钱购买事件
    public void SetIsCostMoney( int isCostmoney = 1 ) {
        SetLocalArchiveData( "IsCostMoney", isCostmoney );
    }

    public int GetIsCostMoney() {
        return GetLocalArchiveData( "IsCostMoney", 0 );
    }
    #endregion



    public int GetIsNeedDownLoadLeaderboard() {

        return GetLocalArchiveData( "IsNeedDownLoadLeaderboard", 0 );
    }
    public void SetIsNeedDownLoadLeaderboard( int num ) {
        SetLocalArchiveData( "IsNeedDownLoadLeaderboard", num );
    }


    #region playfab相关  Head和頭像的Index保存
    public int GetLocalSavedVersion() {
        return GetLocalArchiveData( "SavedDataVersion", 0 );
    }

    public void SetLocalSavedVersion( int num ) {
        SetLocalArchiveData( "SavedDataVersion", num );
    }

    public int GetSelfHeadSpriteIndex() {
        // Returns -1 when no head sprite index has been stored.
        return GetLocalArchiveData( "SelfHeadIndex", -1 );
    }

    public void SetSelfHeadSpriteIndex( int headIndex ) {
        SetLocalArchiveData( "SelfHeadIndex", headIndex );
    }

    public string GetSelfName() {
        return GetLocalArchiveData( "SelfName", string.Empty );
    }

    public void SetSelfName( string name ) {
        SetLocalArchiveData( "SelfName", name );
    }
    #endregion

    public int GetGrenadeNum() {
        // Defaults to 1, so a fresh install counts one grenade.
        return GetLocalArchiveData( "CsShootGrenadeNum", 1 );
    }
    public void SetGrenadeNum( int num ) {
        // Negative counts are stored as 0.
        num = num < 0 ? 0 : num;
        SetLocalArchiveData( "CsShootGrenadeNum", num );
    }




    // ------------ 保存本地数据-----------
    void SetLocalArchiveData( string key, int value ) {
        PlayerPrefs.SetInt( key, value );
    }

    void SetLocalArchiveData( string key, float value ) {
        PlayerPrefs.SetFloat( key, value );
    }

    void SetLocalArchiveData( string key, string value ) {
        PlayerPrefs.SetString( key, value );
    }

    // ------------获取本地数据-----------

    int GetLocalArchiveData( string key, int defaultValue ) {
        return PlayerPrefs.GetInt( key, defaultValue );
    }


    float GetLocalArchiveData( string key, float defaultValue ) {
        return PlayerPrefs.GetFloat( key, defaultValue );
    }

    string GetLocalArchiveData( string key, string defaultValue ) {
        return PlayerPrefs.GetString( key, defaultValue );
    }


    /// <summary>
    /// Removes whatever value is stored under the key, whatever its type.
    /// </summary>
    void DeletePrefsValue( string userName ) {
        PlayerPrefs.DeleteKey( userName );
    }
}
