/*
 * Exercises the settings panel: audio toggles that mute their sources and persist across a
 * restart, links to more games and the store, quitting, and the language buttons.
 */
using I2.Loc;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

public class SettingTests : WindowTest
{
    static float Volume(string source)
    {
        return GameObject.Find(source).GetComponent<AudioSource>().volume;
    }

    [Fact]
    public void TogglesAreSavedAndQuitForgetsTheLogin()
    {
        Boot();
        Click("Button_Setting");
        Click("Toggle_Music");
        Click("Toggle_Sound");
        Assert.Equal(0f, Volume("AudioSource_Music"));
        Assert.Equal(0f, Volume("AudioSource_Sound"));
        Click("Setting/Button_Close");
        Assert.Equal(UIType.UnKnown, Top);

        Restart();
        Boot();
        Click("Button_Setting");
        // After the restart the music toggle is still off, so its state was kept in saved data.
        Assert.False(GameObject.Find("Toggle_Music").GetComponent<UnityEngine.UI.Toggle>().isOn);
        Click("Button_MoreGame");
        Assert.Equal(UIType.MoreGame, UIMainController.GetInstance().GetCurrentHTTPUIType());

        Click("Button_QuitGame");
        Wait(0.1f);
        Assert.True(EngineLoop.QuitRequested);
        PlayFabError error = null;
        PlayFabClientAPI.GetPlayerProfile(new GetPlayerProfileRequest(), r => { }, e => error = e);
        Wait(Frame);
        // Quitting also drops the PlayFab login, so a profile request made afterwards reports an
        // error within one frame.
        Assert.NotNull(error);
    }

    [Fact]
    public void LanguageAndRateButtonsAndTheTitleFollowTheGame()
    {
        Boot();
        LoadingOnces.Instance.currentGameLanguage = GameLanguage.Japanese;
        Click("Button_Setting");
        Wait(Frame);
        Assert.Equal("設定", TextOf("Text_Title"));

        Click("Button_Portuguese");
        Assert.Equal("Portuguese", LocalizationManager.CurrentLanguage);
        GameObject.Find("Button_English").GetComponent<SetLanguage>()._Language = "French";
        Click("Button_English");
        // Setting the English button's _Language field after boot does not change what its click
        // does, so the language stays Portuguese.
        Assert.Equal("Portuguese", LocalizationManager.CurrentLanguage);

        Click("Setting/Button_Rate");
        Assert.Contains("OpenURL market://details?id=com.example.shooter", Log);
    }
}
