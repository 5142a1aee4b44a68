/*
 * Checks sign-in and cloud save against the title data file. A first launch creates a default
 * name, head and country from the locale. A newer cloud save replaces local progress, while a
 * newer local save is uploaded over the cloud. Old leaderboard statistics are merged into the new
 * ones. Posted kills rank the player on the global board.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayFabTests : GameTest
{
    /// <summary>
    /// The cloud save is a JSON string inside the player's CSPlayerData value, so it is parsed a
    /// second time.
    /// </summary>
    JsonNode CloudSave
    {
        get { return JsonNode.Parse((string)Self(Title)["PublisherData"]["CSPlayerData"]["Value"]); }
    }

    [Fact]
    public void FirstLaunchSignsInWithADefaultNameHeadAndCountry()
    {
        // The locale sets the country code: pt_BR gives BR.
        Boot("pt_BR.UTF-8");

        JsonNode self = Self(Title);
        Assert.Equal((string)self["PlayFabId"], PlayFabManager.instance.GetSelfPlayFabId());
        // The default name is "Player" followed by four digits, and the same name is saved
        // locally.
        Assert.Matches("^Player[0-9]{4}$", (string)self["DisplayName"]);
        Assert.Equal((string)self["DisplayName"], ArchiveData.GetInstance().GetSelfName());
        Assert.Equal("BR", ArchiveData.GetInstance().GetSelfCountryCode());
        int head = ArchiveData.GetInstance().GetSelfHeadSpriteIndex();
        Assert.InRange(head, 1, 8);
        // The head index, from 1 to 8, is also stored as a string in the player's publisher data.
        Assert.Equal(head.ToString(), (string)self["PublisherData"]["HeadSpriteIndex"]["Value"]);
        Assert.Equal(1, (int)CloudSave["SavedDataVersion"]);
    }

    [Fact]
    public void NewerCloudSaveReplacesLocalProgress()
    {
        Boot();
        // The restart after the first boot leaves a data file that can be edited before the second
        // boot.
        Restart();
        JsonNode title = Title;
        // Cloud version 5 is newer than the local one, so every field here should overwrite local
        // data on the next boot.
        Self(title)["PublisherData"]["CSPlayerData"]["Value"] = "{\"SavedDataVersion\":5, \"Weapon\":\"11010000\",\"PlayerMoney\":2500, \"PlayerMapLevel\":\"12,3,1,1,1,1,1\", \"MapIsUnlocked\":\"1,1,1,1,1,0,0\",\"HeadshotNum\":7,\"KillNum\":30,\"HeadIndex\":4,\"IsNoAds\":1,\"IsNeedDownLoadLeaderboard\":1,\"Grenade\":6}";
        File.WriteAllText(DataFile("PlayFabTitle.json"), title.ToJsonString());

        Boot();

        ArchiveData data = ArchiveData.GetInstance();
        Assert.Equal(2500, data.GetPlayerMoney());
        Assert.Equal(12, data.GetMapLevel("ChooseMapBtn1"));
        Assert.Equal(1, data.GetIsUnLockedNum("ChooseMapBtn5"));
        Assert.Equal(30, data.GetKillNum());
        Assert.Equal(7, data.GetHeadshotNum());
        Assert.Equal(4, data.GetSelfHeadSpriteIndex());
        // The save's IsNoAds value of 1 comes back through GetIsCostMoney.
        Assert.Equal(1, data.GetIsCostMoney());
        Assert.Equal(6, data.GetGrenadeNum());
        Assert.Equal(5, data.GetLocalSavedVersion());
        // The weapon string holds one digit per weapon: "11010000" has '1' at index 3, so weapon 3
        // is owned.
        Assert.True(WeaponManager.Instance.weapons[3].owned);
        Assert.Equal("2500", GameObject.Find("AssetCoin/Text_Num").GetComponent<Text>().text);
    }

    [Fact]
    public void OlderCloudSaveIsOverwrittenByTheUpload()
    {
        Boot();
        // Local version 4 is ahead of the cloud's version 1, so the next boot should upload local
        // data.
        ArchiveData.GetInstance().SetLocalSavedVersion(4);
        ArchiveData.GetInstance().SetPlayerMoney(900);
        Restart();

        Boot();

        // The uploaded save carries version 5, one above the local 4, along with the local money.
        Assert.Equal(5, (int)CloudSave["SavedDataVersion"]);
        Assert.Equal(900, (int)CloudSave["PlayerMoney"]);
    }

    [Fact]
    public void OldBoardsAreMergedIntoTheNewOnes()
    {
        JsonNode title = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayFab", "Title.json")));
        // Adds a player record under this device's id, holding only the old statistic names plus a
        // kill maximum.
        title["Players"].AsArray().Add(JsonNode.Parse("{\"PlayFabId\":\"00000000000000AA\",\"CustomId\":\"" + SystemInfo.deviceUniqueIdentifier +
            "\",\"DisplayName\":\"Veteran\",\"CountryCode\":\"DE\",\"Created\":\"2018-01-01T00:00:00Z\",\"PublisherData\":{},\"Statistics\":" +
            "{\"GlobalHeadShotLeaderboard\":10,\"GlobalHeadShotLeaderboard2\":5,\"GlobalKillLeaderboard\":40,\"GlobalKillLeaderboard2\":20,\"GlobalKillLeaderboard_MaxNum\":100}}"));
        File.WriteAllText(DataFile("PlayFabTitle.json"), title.ToJsonString());

        Boot();

        JsonNode statistics = Self(Title)["Statistics"];
        // The old boards are summed: headshots 10 + 5 = 15 and kills 40 + 20 = 60, while the
        // existing kill maximum of 100 stays.
        Assert.Equal(15, (int)statistics["GlobalHeadShotLeaderboard_MaxNum"]);
        Assert.Equal(100, (int)statistics["GlobalKillLeaderboard_MaxNum"]);
        Assert.Equal(15, ArchiveData.GetInstance().GetHeadshotNum());
        Assert.Equal(60, ArchiveData.GetInstance().GetKillNum());
        // The record's existing display name is used, not a new default.
        Assert.Equal("Veteran", ArchiveData.GetInstance().GetSelfName());
    }

    [Fact]
    public void PostedKillsRankThePlayerOnTheGlobalBoard()
    {
        Boot();

        // The kills are posted, time is given for the call, and then the board is downloaded so
        // the rank reflects the post.
        PlayFabManager.instance.UpdateCurrentGameLeaderboard(700, false);
        Wait(0.1f);
        PlayFabManager.instance.DownloadGlobalKillLeaderBoard();
        Wait(0.1f);

        Assert.Equal(700, ArchiveData.GetInstance().GetKillNum());
        // With 700 kills the player ranks fourth on the global board.
        Assert.Equal(4, PlayFabManager.instance.GetSelfKillRankInfo()._rank);
        Assert.Equal(700, PlayFabManager.instance.GetSelfKillRankInfo()._maxRankItemCount);
    }
}
