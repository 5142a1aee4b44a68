/*
 * Checks both promotion systems. The title-data lists give common and highly recommended games
 * with icons that are bundled or downloaded, then cached for the next launch. The synced config
 * lists have icons cached on disk and use a bundled fallback when the server is down. The texture
 * cache manager downloads by key and serves later requests for the same key from the cached file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using LoadTextures.Cache;
using TelneDor.Services.Promotion;
using UnityEngine;
using Xunit;

public class PromotionTests : GameTest
{
    /// <summary>
    /// Sorted names of the other games, so the asserts do not depend on list order.
    /// </summary>
    static string[] CommonGames
    {
        get { return PromotionGameManager.instance.GetMoreGameIconListWithOutSelf().Select(g => g.gameName).OrderBy(n => n).ToArray(); }
    }

    [Fact]
    public void TitleDataListsTheOtherGamesWithBundledOrDownloadedIcons()
    {
        Boot();

        Assert.Equal(new[] { "Block Farm", "Sky Rally" }, CommonGames);
        Assert.All(PromotionGameManager.instance.CommonPromotionGameInfoList, g => Assert.NotNull(g.commonGameIconTexture));
        Assert.Equal(new[] { "Deep Diver", "Night Racer" }, PromotionGameManager.instance.HighlyPromotionGameInfoList.Select(g => g.gameName).OrderBy(n => n));
        // Downloaded icons are saved under separate folders for the common and highly recommended
        // lists.
        Assert.True(File.Exists(DataFile("Cache/Texture/Common/BlockFarm.png")));
        Assert.True(File.Exists(DataFile("Cache/Texture/Highly/NightRacer.png")));
    }

    [Fact]
    public void FirstLaunchOffersAHighlyRecommendedGame()
    {
        Boot();
        // Reads the game shown in the recommendation popup, then finds it in the list to get its
        // package id.
        string name = TextOf("AdHighlyRecommented/Text_GameName");
        HighlyPromotionGameInfo game = PromotionGameManager.instance.HighlyPromotionGameInfoList.Single(g => g.gameName == name);

        Click("AdHighlyRecommented/Button_Install");

        Assert.Contains("OpenURL market://details?id=" + game.highlyGamePackageId, Log);
        Assert.Null(GameObject.Find("AdHighlyRecommented"));
        // Install closes the popup and clears the first-launch flag, so the popup is not offered
        // again.
        Assert.False(LoadingOnces.Instance.isFirstAppShowHighRecommented);
    }

    [Fact]
    public void NextLaunchTakesTheListsFromTheCache()
    {
        Boot();
        Restart();
        // Deleting the log leaves only the second boot's messages to check.
        File.Delete(DataFile("Player.log"));

        Boot();

        Assert.Equal(new[] { "Block Farm", "Sky Rally" }, CommonGames);
        Assert.Equal(new[] { "Deep Diver", "Night Racer" }, PromotionGameManager.instance.HighlyPromotionGameInfoList.Select(g => g.gameName).OrderBy(n => n));
        // The second launch reads icons from the cache, and no download success is logged.
        Assert.Contains("out local common Textrue download success", Log);
        Assert.DoesNotContain("DownLoadSuccess", Log);
    }

    [Fact]
    public void FirstLaunchKeepsTheTitleDataListWithItsNames()
    {
        JsonNode title = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayFab", "Title.json")));
        // A non-ASCII game name must come through unchanged.
        title["TitleData"]["CommonPromotionMessages"] = "{\"AdContent\":[{\"GameName\":\"天空拉力\",\"GameTextureName\":\"SkyRally.png\",\"GamePackageId\":\"com.example.skyrally\"}]}";
        // The folder is created because the title file is written before any boot.
        Directory.CreateDirectory(dataFolder);
        File.WriteAllText(DataFile("PlayFabTitle.json"), title.ToJsonString());

        Boot();

        Assert.Equal(new[] { "天空拉力" }, CommonGames);
    }

    [Fact]
    public void PromotionConfigIsSyncedAndItsIconsCached()
    {
        Boot();

        Assert.Contains("ZombieRun", File.ReadAllText(DataFile("AqqBaMJfITdyW.txt")));
        // After the sync, the saved ads version is 3, the config file exists and icons are stored
        // in the png cache.
        Assert.Equal(3, PlayerPrefs.GetInt("AdsVersion", 0));
        Assert.True(File.Exists(DataFile("Cache/png/SkyRacer.png")));
        Assert.Equal(new[] { "SkyRacer", "ZombieRun" }, PromotionManager.Instance.GetMoreGameIconListWithOutSelf().Select(m => m.name).OrderBy(n => n));
        // Every icon is loaded as a 64-pixel-wide texture.
        Assert.All(PromotionManager.Instance.moreGameIconList, m => Assert.Equal(64, m.iconTexture.width));
    }

    [Fact]
    public void CurrentVersionUsesTheSavedConfigAndADownServerTheBundledList()
    {
        Boot();
        Restart();

        Boot();
        // At the same version, the saved config and cached images are used instead of the server.
        Assert.Contains("fromLocal", Log);
        Assert.Contains("Local Has Imgae, Not Load From Server", Log);
        Assert.Equal(new[] { "SkyRacer", "ZombieRun" }, PromotionManager.Instance.GetMoreGameIconListWithOutSelf().Select(m => m.name).OrderBy(n => n));
        Assert.All(PromotionManager.Instance.moreGameIconList, m => Assert.Equal(64, m.iconTexture.width));

        Restart();
        // The server is restarted in finally so later tests still reach it even if this boot
        // throws.
        PromotionServer.Stop();
        try
        {
            Boot();
        }
        finally
        {
            PromotionServer.Start();
        }
        Assert.Contains("www error", Log);
        // With the server down, the bundled list is used; its names contain spaces.
        Assert.Equal(new[] { "Sky Racer", "Zombie Run" }, PromotionManager.Instance.moreGameIconList.Select(m => m.name).OrderBy(n => n));
    }

    [Fact]
    public void ASavedItemWithoutAPromotionImageLetsTheOthersLoad()
    {
        Boot();
        Restart();
        JsonNode config = JsonNode.Parse(File.ReadAllText(DataFile("AqqBaMJfITdyW.txt")));
        // The first saved item loses its promotion image URL, yet the other items' images still
        // load.
        config["itemlist"][0].AsObject().Remove("promotionimageurl");
        File.WriteAllText(DataFile("AqqBaMJfITdyW.txt"), config.ToJsonString());

        Boot();

        Assert.Equal(new[] { "Shooter", "SkyRacer" }, PromotionManager.Instance.inGameTextureList.Select(m => m.name).OrderBy(n => n));
    }

    [Fact]
    public void AnIconShownWithoutAContextLeavesTheManagerRunning()
    {
        Boot();
        GameObject icon = new GameObject("PromotionIcon");
        icon.AddComponent<TelneDor.Services.Promotion.NGUI.UIPromotionIcon>();

        // The icon is kept alive long enough for the manager to act on it, then destroyed; no
        // exception may be logged.
        Wait(1.5f);
        UnityEngine.Object.Destroy(icon);
        Wait(0.1f);

        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void CacheManagerDownloadsOnceAndThenReadsTheFile()
    {
        Texture2D first = null;
        Texture2D second = null;
        CacheManager.GetCache().DownLoad("http://127.0.0.1:47318/files/skyracer_promo.png", "banner", (Texture2D t) => first = t);
        Wait(0.1f);
        // The same key with a missing file still returns the 128-wide texture, so the cached file
        // for that key is read before any download.
        CacheManager.GetCache().DownLoad("http://127.0.0.1:47318/files/missing.png", "banner", (Texture2D t) => second = t);
        Wait(0.1f);

        Assert.Equal(128, first.width);
        Assert.True(File.Exists(DataFile("Cache/png/banner.png")));
        Assert.Equal(128, second.width);
    }

    [Fact]
    public void CacheManagerGivesEachCallerItsOwnResultAndCachesOnlySuccesses()
    {
        Texture2D icon = null;
        Texture2D promo = null;
        bool spriteCalled = false;
        Sprite sprite = null;
        CacheManager.GetCache().DownLoad("http://127.0.0.1:47318/files/skyracer_icon.png?v=2", "icon", (Texture2D t) => icon = t);
        CacheManager.GetCache().DownLoad("http://127.0.0.1:47318/files/skyracer_promo.png", "promo", (Texture2D t) => promo = t);
        Wait(0.1f);
        // A failed download still calls the sprite callback, passing null, and writes no cache
        // file.
        CacheManager.GetCache().DownLoad("http://127.0.0.1:47318/files/missing.png", "missing", (Sprite s) => { spriteCalled = true; sprite = s; });
        Wait(0.1f);

        // Each caller gets its own texture: the icon is 64 wide, the promo 128.
        Assert.Equal(64, icon.width);
        Assert.Equal(128, promo.width);
        Assert.True(File.Exists(DataFile("Cache/png/icon.png")));
        Assert.True(spriteCalled);
        Assert.Null(sprite);
        Assert.False(File.Exists(DataFile("Cache/png/missing.png")));
    }
}
