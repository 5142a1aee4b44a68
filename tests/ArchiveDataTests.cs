/*
 * Checks ArchiveData: negative money and grenade counts read back as zero, a flag stored as
 * anything but 1 reads as off, and spending with no PlayFabManager still changes the money but
 * logs that it cannot upload.
 */
using Xunit;

public class ArchiveDataTests : GameTest
{
    static ArchiveData Data
    {
        get { return ArchiveData.GetInstance(); }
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

    [Fact]
    public void SpendingBeforePlayFabIsUpStoresTheMoneyWithoutUpload()
    {
        PlayFabManager.instance = null;

        Data.UseMoney(-10);

        Assert.Equal(10, Data.GetPlayerMoney());
        Assert.Contains("Cannot Upload Data", Log);
    }
}
