using Xunit;

public class ArchiveDataTests : GameTest
{
    static ArchiveData Data
    {
        get { return ArchiveData.GetInstance(); }
    }

    [Fact]
    public void NewInstallDefaults()
    {
        Assert.True(Data.GetMusicIsOn());
        Assert.True(Data.GetSoundIsOn());
        Assert.Equal(0.2f, Data.GetSensivityValue());
        Assert.Equal(1, Data.GetGrenadeNum());
        Assert.Equal(-1, Data.GetSelfHeadSpriteIndex());
        Assert.Equal(1, Data.GetMapLevel("ChooseMapBtn3"));
        Assert.Equal(0, Data.GetPlayerMoney());
        Assert.Equal("null", Data.GetPlayerTryWeaponName());
    }

    [Fact]
    public void SettingsAreSavedAndReadBack()
    {
        Data.SetMusicIsOn(false);
        Data.SetSensivityValue(0.75f);
        Data.SetMapLevel("ChooseMapBtn2", 7);

        UnityEngine.PlayerPrefs.Reload();

        Assert.False(Data.GetMusicIsOn());
        Assert.True(Data.GetSoundIsOn());
        Assert.Equal(0.75f, Data.GetSensivityValue());
        Assert.Equal(7, Data.GetMapLevel("ChooseMapBtn2"));
    }

    [Fact]
    public void NegativeMoneyAndGrenadesAreStoredAsZero()
    {
        Data.SetPlayerMoney(-50);
        Data.SetGrenadeNum(-3);

        Assert.Equal(0, Data.GetPlayerMoney());
        Assert.Equal(0, Data.GetGrenadeNum());
    }

    [Fact]
    public void AnyStoredFlagOtherThanOneReadsOff()
    {
        UnityEngine.PlayerPrefs.SetInt("IsSoundOn", 2);

        Assert.False(Data.GetSoundIsOn());
    }
}
