/*
 * Opens the leaderboard from the lobby and checks its title, tabs, rows, rank, head and country
 * icons, and the player's own line. It then posts a new kill count and refreshes, so the board
 * shows the update.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderBoardTests : GameTest
{
    /// <summary>
    /// Returns null for a disabled Image, so a hidden icon can be asserted without reading its
    /// sprite.
    /// </summary>
    static string Sprite(string name)
    {
        Image image = GameObject.Find(name).GetComponent<Image>();
        return image.enabled ? image.sprite.name : null;
    }

    [Fact]
    public void BoardShowsTheSignedInTitlesTabsRowsAndUpdates()
    {
        Boot();
        PlayFabManager pfm = PlayFabManager.instance;
        Click("Bottom/Button_Rank");
        Wait(0.1f);
        // Once the board has loaded, the download tip is gone and the headshot board is shown
        // first.
        Assert.Null(GameObject.Find("DownLoadLeaderBoardTips"));
        Assert.Equal("Headshots", TextOf("Text_Title"));
        Transform rows = GameObject.Find("LeaderBoardItemContent").transform;
        Assert.Equal(new[] { "1", "SharpEyeSam", "412" }, new[] { "Text_Rank", "Text_Name", "Text_KillNum" }
            .Select(n => rows.GetChild(0).Find(n).GetComponent<Text>().text));
        Assert.Equal(new[] { "Rank1", "HeadSprite3", "US" }, new[] { "Image_Rank", "Image_Head", "Image_Country" }
            .Select(n => Sprite("LeaderBoardItem(Clone)/" + n)));
        // Only the top ranks get a rank image; the fourth row's is disabled.
        Assert.False(rows.GetChild(3).Find("Image_Rank").GetComponent<Image>().enabled);
        Assert.Equal(ArchiveData.GetInstance().GetSelfName(), TextOf("Text_SelfName"));

        Click("GloabalKillShotBtn");
        Assert.Equal("Kills", TextOf("Text_Title"));
        Assert.Equal("Hanako", rows.GetChild(0).Find("Text_Name").GetComponent<Text>().text);
        // Posting 2000 kills and pressing UpdateBtn should put the player first on the kills board
        // with 2000 in the top row.
        pfm.UpdateCurrentGameLeaderboard(2000, false);
        Click("UpdateBtn");
        Wait(0.1f);
        Assert.Equal("1", TextOf("Text_SelfRank"));
        Assert.Equal("2000", rows.GetChild(0).Find("Text_KillNum").GetComponent<Text>().text);
    }
}
