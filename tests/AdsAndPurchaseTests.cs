/*
 * Checks the ad and purchase managers after Boot: a rewarded video reports only after time passes,
 * a native ad that failed to load is replaced by a new valid one, and a store purchase fails
 * unless StoreController.answersPaid is set, with GetIsCostMoney becoming 1 only after a paid one.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class AdsAndPurchaseTests : GameTest
{
    [Fact]
    public void RewardedVideoRewardsOnALaterFrame()
    {
        Boot();
        bool? rewarded = null;

        AdIronSourcesManager.instance.ShowRewardVideo(ok => rewarded = ok);
        // The callback has not run inside ShowRewardVideo, so the result must come on a later
        // frame.
        Assert.Null(rewarded);
        Wait(0.2f);

        Assert.True(rewarded);
        Assert.True(AdIronSourcesManager.instance.IsRewardVideoLoaded());
    }

    [Fact]
    public void NativeAdLoadsAgainAfterAFailedLoad()
    {
        Boot();
        FacebookNativeAds ads = FacebookNativeAds.instance;

        ads.CheckIsLoadAD();
        // The failed ad is kept so the test can check that the next CheckIsLoadAD built a new
        // NativeAd instead of reusing this one.
        AudienceNetwork.NativeAd failed = ads.nativeAd;
        failed.NativeAdDidFailWithError("No fill");
        ads.CheckIsLoadAD();
        Wait(0.1f);

        Assert.NotSame(failed, ads.nativeAd);
        Assert.True(ads.nativeAd.IsValid());
    }

    [Fact]
    public void StoreAnswersUnpaidUnlessTheTestPays()
    {
        Boot();
        string failed = null;
        string bought = null;
        EventManager bus = EventDispatcher.GetInstance().GetEventManagerInstance;
        bus.AddEventListener<string>(EventStringEnum.OnGooglePlayPurchaseFailed, id => failed = id);
        bus.AddEventListener<string>(EventStringEnum.OnGooglePlayPurchaseSuccess, id => bought = id);

        PurchaseManage.instance.BuyProduct("com.weapon.ak47");
        Wait(0.1f);
        Assert.Equal("com.weapon.ak47", failed);
        Assert.Null(bought);
        Assert.Equal(0, ArchiveData.GetInstance().GetIsCostMoney());

        // A static switch: from here on the store answers purchases as paid, which fires the
        // success event with the product id "no_ads".
        StoreController.answersPaid = true;
        PurchaseManage.instance.BuyProduct(PurchaseManage.instance.NoAdsProductId);
        Wait(0.1f);
        Assert.Equal("no_ads", bought);
        Assert.Equal(1, ArchiveData.GetInstance().GetIsCostMoney());
    }
}
