/*
 * Drives the game menu window through its tab buttons, Back and Play. It checks the sprite swaps,
 * the slide positions of the panels, the top of the window stack, and the analytics event sent
 * when a level starts. The Play half depends on the level saved for map 1, not on whatever
 * GameValue held before.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameMenuTests : WindowTest
{
    /// <summary>
    /// Reads the sprite name from the Image on the named object, which must exist and carry an
    /// Image with a sprite.
    /// </summary>
    static string Sprite(string name)
    {
        return GameObject.Find(name).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void TabsSlideBackOpensStartAndPlayLoadsTheGame()
    {
        Boot();
        Open(UIType.GameMenu);

        Click("BtnShop");
        Wait(0.5f);
        // Selecting a tab swaps its sprite to the selected one and the other tab's sprite back to
        // normal; after half a second the tab's panel has slid to x = 0.
        Assert.Equal("ShopSelected ShopNormal", Sprite("BtnShop") + " " + Sprite("BtnMap"));
        Assert.Equal(0f, GameObject.Find("GameMenu/Shop").GetComponent<RectTransform>().anchoredPosition.x);
        Click("BtnMap");
        Wait(0.5f);
        Assert.Equal(0f, GameObject.Find("GameMenu/Map").GetComponent<RectTransform>().anchoredPosition.x);

        Click("GameMenu/Button_Back");
        Assert.Equal(UIType.StartGame, Top);
        Open(UIType.GameMenu);
        // GameValue ids are set to -1 after saving level 3, so a HUD level of "3" proves Play read
        // the saved level rather than stale values.
        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn1", 3);
        GameValue.mapId = GameValue.level = -1;
        Click("GameMenu/Button_Play");
        Assert.Equal(UIType.Loading, Top);
        Wait(0.3f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal("3", TextOf("HUD/Text_Level"));
        // The event name carries the map name and level, here map 1 at level 3.
        Assert.Contains("Event_Start_Play_Map_ChooseMapBtn1_3", Log);
    }
}
