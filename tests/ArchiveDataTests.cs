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
}
