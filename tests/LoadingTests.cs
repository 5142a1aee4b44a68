/*
 * Checks the loading window: Play on a chosen open map shows it with a banner ad, the progress bar
 * fills, the map's scene loads, and the banner hides. A second test runs the scene-load coroutine
 * by itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoadingTests : WindowTest
{
    [Fact]
    public void PlayOnAnOpenMapLoadsItsSceneBehindTheBanner()
    {
        Boot();
        Click("Bottom/Button_Play");
        // Choosing map 4 makes the next Play load cs1, matching the GameConst mapping.
        Click("ChooseMapBtn4");

        Click("Bottom/Button_Play");
        Assert.Equal(UIType.Loading, Top);
        Assert.True(IronSource.Agent.bannerVisible);
        RectTransform bar = GameObject.Find("Image_SliderContent").GetComponent<RectTransform>();
        Wait(Frame);
        // After one frame the bar has moved but is not full; within another 0.06 s it reaches its
        // end position of 666.
        Assert.InRange(bar.anchoredPosition.x, 1f, 665f);
        Wait(0.06f);
        Assert.Equal(666f, bar.anchoredPosition.x);
        Wait(0.2f);

        Assert.Equal("cs1", SceneManager.GetActiveScene().name);
        Assert.False(IronSource.Agent.bannerVisible);
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void HeldGameSceneLoadActivates()
    {
        Boot();

        // The coroutine needs a MonoBehaviour host, so it runs on GameUtility.
        GameUtility.GetInstance().StartCoroutine(LoadingScenesManager.GetInstance.LoadScene());
        Wait(0.2f);

        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }
}
