using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameMenuTests : WindowTest
{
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
        Assert.Equal("ShopSelected ShopNormal", Sprite("BtnShop") + " " + Sprite("BtnMap"));
        Assert.Equal(0f, GameObject.Find("GameMenu/Shop").GetComponent<RectTransform>().anchoredPosition.x);
        Click("BtnMap");
        Wait(0.5f);
        Assert.Equal(0f, GameObject.Find("GameMenu/Map").GetComponent<RectTransform>().anchoredPosition.x);

        Click("GameMenu/Button_Back");
        Assert.Equal(UIType.StartGame, Top);
        Open(UIType.GameMenu);
        Click("GameMenu/Button_Play");
        Assert.Equal(UIType.Loading, Top);
        Wait(0.3f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }
}
