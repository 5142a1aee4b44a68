/*
 * Checks the map and level chooser. Choosing an unlocked map shows its 40 levels, opening up to
 * the saved level with that level selected. A locked map instead shows how many levels are still
 * needed. Watching a reward video unlocks a locked map and records an unlock event in the title
 * data.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapChooserTests : GameTest
{
    /// <summary>
    /// Queries the grid each time it is read, so it always reflects the current state of the
    /// chooser.
    /// </summary>
    static Toggle[] Levels
    {
        get { return GameObject.Find("MapLevelGrid").GetComponentsInChildren<Toggle>(); }
    }

    [Fact]
    public void ChoosingAMapShowsItsLevelsUpToTheSavedOne()
    {
        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn2", 3);
        Boot();

        Click("Bottom/Button_Play");
        Click("ChooseMapBtn2");
        Wait(0.1f);

        Assert.Equal(40, Levels.Length);
        // With level 3 saved, the first three toggles can be used and only the third (index 2) is
        // on, labelled map-level as "2-3".
        Assert.Equal(3, Levels.Count(t => t.interactable));
        Assert.Equal(new[] { 2 }, Levels.Select((t, i) => t.isOn ? i : -1).Where(i => i >= 0));
        Assert.Equal("2-3", Levels[2].GetComponentInChildren<Text>().text);
        // Only the chosen map's button shows the selected marker.
        Assert.NotNull(GameObject.Find("ChooseMapBtn2/Image_Selected"));
        Assert.Null(GameObject.Find("ChooseMapBtn1/Image_Selected"));
        Assert.Null(GameObject.Find("LevelLockedTips"));

        Click("Top/Button_Back");
        // Back closes the level chooser completely.
        Assert.Null(GameObject.Find("MapLevelChoose"));
    }

    [Fact]
    public void LockedMapShowsTheLevelsStillNeeded()
    {
        Boot();
        Click("Bottom/Button_Map");

        Click("ChooseMapBtn5");
        // Map 5 is locked on a fresh save, and its tip shows progress toward the levels it needs.
        Assert.Equal("4/80", TextOf("LevelLockedTips/Text_FillAmount"));
        Assert.NotNull(GameObject.Find("ChooseMapBtn5/Image_Locked"));

        // Raising the saved levels of maps 1 to 3 should meet map 5's requirement, so clicking it
        // no longer opens the locked tip.
        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn1", 40);
        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn2", 37);
        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn3", 2);
        Click("ChooseMapBtn5");
        Assert.Null(GameObject.Find("LevelLockedTips"));
        Assert.NotNull(GameObject.Find("ChooseMapBtn5/MapName"));
    }

    [Fact]
    public void WatchingAVideoUnlocksTheMap()
    {
        Boot();
        Click("Bottom/Button_Map");
        Click("ChooseMapBtn7");

        Click("LevelLockedTips/Button_WatchAds");
        Wait(0.3f);

        // A watched video marks map 7 unlocked, closes the tip and shows the map's name.
        Assert.Equal(1, ArchiveData.GetInstance().GetIsUnLockedNum("ChooseMapBtn7"));
        Assert.Null(GameObject.Find("LevelLockedTips"));
        Assert.NotNull(GameObject.Find("ChooseMapBtn7/MapName"));
        Assert.Contains(Title["Events"].AsArray(), e => (string)e["EventName"] == "Event_Unlock_MapLevelPlane_ChooseMapBtn7");
    }
}
