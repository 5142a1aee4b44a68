using TalroDor.VSRATE;
using UnityEngine;
using Xunit;

public class RateUsTests : GameTest
{
    [Fact]
    public void StarsAreRecordedAndTheButtonsOpenTheStoreOrAMailAndClose()
    {
        Boot();
        RateUsManager.ShowRateUs(true);
        Click("Star3");
        Assert.True(LoadingOnces.Instance.isRatedUsBad);
        Click("ButtonSendEmail");
        Assert.False(RateUsManager.RateUsIsVisible());

        RateUsManager.ShowRateUs(true);
        Click("Star5");
        Assert.Equal(1, ArchiveData.GetInstance().GetIsRateUsFiveStars());
        Assert.False(LoadingOnces.Instance.isRatedUsBad);
        Click("ButtonRateUs");
        Assert.Contains("OpenURL " + GameConfig.RateGameAndroidUrl, Log);
        Assert.Null(GameObject.Find("RateUsWindow(Clone)"));

        RateUsManager.ShowRateUs(true);
        Click("ButtonClose");
        Assert.False(RateUsManager.RateUsIsVisible());
    }
}
