/*
 * Boots the game and checks that it ends in the Start scene with the lobby built: screen width,
 * game language, eight weapon entries, player name, zero coins and the main music; a second test
 * boots with a device locale and expects the matching game and localization language.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void SplashLoadsTheLobbyWithThePlayersInfo()
    {
        Boot();

        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        Assert.Equal(1334f, LoadingOnces.Instance.screenWidth);
        Assert.Equal(GameLanguage.English, LoadingOnces.Instance.currentGameLanguage);
        Assert.Equal(8, GameConst.GetInstance().WeaponMessageDeci.Count);
        Assert.NotNull(GameObject.Find("MapChoosePlane/Bottom/Button_Play"));
        Assert.StartsWith("Player", GameObject.Find("SelfInfo/Text_Name").GetComponent<Text>().text);
        Assert.Equal("0", GameObject.Find("AssetCoin/Text_Num").GetComponent<Text>().text);
        Assert.Contains("AudioSource_Music plays Music_MainInterface", Log);
    }

    [Fact]
    public void DeviceLanguagePicksTheGameLanguage()
    {
        // The argument is a device locale; zh_TW must map to traditional, not simplified, Chinese.
        Boot("zh_TW.UTF-8");

        Assert.Equal(GameLanguage.ChineseTraditional, LoadingOnces.Instance.currentGameLanguage);
        Assert.Equal("ChineseTraditional", LocalizationManager.CurrentLanguage);
    }
}
