/*
 * Runs a live match and exercises the HUD: pause and resume, the weapon panel and pickups, the
 * in-game shop, and the settings window with its reload and leave buttons. Two tests build
 * components by hand on bare GameObjects instead of starting a match. This checks behaviour on
 * reuse and at activation. Time scale, the clock text and the Log are the main signals of what
 * happened.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class InGameTests : MatchTest
{
    [Fact]
    public void PauseStopsGameTimeAndFlipsTheNativeAd()
    {
        StartMatch();
        Wait(3f);
        string clock = TextOf("HUD/Text_Clock");

        Click("HUD/Button_Pause");
        // Starts at 1 and keeps the smallest x scale seen over 100 frames, so a single negative
        // frame is enough to prove the ad content flipped at some point during the pause.
        float flip = 1f;
        for (int i = 0; i < 100; i++)
        {
            EngineLoop.Step(Frame);
            flip = Math.Min(flip, GameObject.Find("NativeAd/AdContent").transform.localScale.x);
        }
        Assert.True(Shown("UIPause"));
        Assert.Equal(0f, Time.timeScale);
        // With time scale 0 the clock text must not change, even though frames keep stepping.
        Assert.Equal(clock, TextOf("HUD/Text_Clock"));
        Assert.True(flip < 0f);

        Click("UIPause/Button_Resume");
        // The wait is just over a second so the clock, which changes once a second, moves at least
        // once after resume.
        Wait(1.1f);
        Assert.False(Shown("UIPause"));
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(clock, TextOf("HUD/Text_Clock"));
    }

    [Fact]
    public void WeaponPanelListsOwnedFirstEquipsThemAndPickupsGiveWeapons()
    {
        StartMatch();
        vp_PlayerEventHandler player = GameObject.Find("Player").GetComponent<vp_PlayerEventHandler>();
        PointerInput.Tap(GameObject.Find("HUD/Button_Weapon"));
        EngineLoop.Step(Frame);

        // Rows are read in child order, so the asserts below check order as well as content.
        string[] owned = GameObject.Find("GridLayOutGroup").GetComponentsInChildren<WeaponChooseItemInGame>().Select(w => w.GetComponentInChildren<Text>().text).ToArray();
        string[] unowned = GameObject.Find("GridLayOutGroup_Unowned").GetComponentsInChildren<WeaponChooseItemInGame>().Select(w => w.GetComponentInChildren<Text>().text).ToArray();
        // Owned weapons are listed in their own grid, separate from the unowned ones.
        Assert.Equal(new[] { "Avenger", "Pistol", "Grenade" }, owned);
        Assert.Equal(new[] { "AWP", "M79", "SPAS12", "M4A1", "AK47" }, unowned);

        // Tapping the second owned row (child 1) should equip it, giving CurrentWeaponIndex 2, and
        // close the panel.
        PointerInput.Tap(GameObject.Find("GridLayOutGroup").transform.GetChild(1).Find("Button_Buy").gameObject);
        Assert.Equal(2, player.CurrentWeaponIndex.Get());
        Assert.False(Shown("WeaponChooseInGame"));
        Assert.DoesNotContain("NullReferenceException", Log);

        PointerInput.Tap(GameObject.Find("HUD/Button_Weapon"));
        // Tapping an unowned row asks the store for a purchase instead of equipping the weapon.
        PointerInput.Tap(GameObject.Find("GridLayOutGroup_Unowned").transform.GetChild(0).Find("Button_Buy").gameObject);
        Wait(0.1f);
        Assert.Contains("Store: purchase of com.weapon.awp asked", Log);

        Wait(2f);
        GameManager.Instance.CreatePickUpWeaponItem(Vector3.zero, "AK47");
        PickUpWeaponItem pickup = GameObject.Find("SpawnPool").GetComponentInChildren<PickUpWeaponItem>();
        // Calls OnTriggerEnter directly with the player's collider, standing in for physics
        // contact with the pickup.
        pickup.SendMessage("OnTriggerEnter", GameObject.Find("Player").GetComponent<Collider>());
        // Picking up the weapon equips it at index 4 and deactivates the pickup so it cannot be
        // collected again.
        Assert.Equal(4, player.CurrentWeaponIndex.Get());
        Assert.False(pickup.gameObject.activeSelf);
    }

    [Fact]
    public void InGameShopStopsTimeUntilBack()
    {
        StartMatch();

        Click("HUD/Button_GameShop");
        // The shop freezes time as soon as it opens, and the first weapon shown is the default
        // one.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Avenger", TextOf("ShopPlane/WeaponShopContent/Text_GunName"));

        Click("ShopPlane/Button_Back");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("Canvas/ShopPlane"));
    }

    [Fact]
    public void InGameSettingsSaveSensitivityAndSoundReloadAndLeaveWithAnAd()
    {
        StartMatch();
        float heard = 0f;
        // The listener stores the value it hears, so the assert below shows the slider change was
        // dispatched as this event.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<float>(EventStringEnum.OnSensitivityValueChanged, v => heard = v);
        Click("HUD/Button_Set");

        // Assigning Slider.value raises onValueChanged at once, so the checks need no frame step.
        GameObject.Find("Sensitivity/Slider").GetComponent<Slider>().value = 0.6f;
        Assert.Equal(0.6f, heard);
        Assert.Equal(0.6f, ArchiveData.GetInstance().GetSensivityValue());
        // The shown value is the slider value times 100: 0.6 shows "60".
        Assert.Equal("60", TextOf("Sensitivity/Text_SetValue"));
        Click("HUD/Setting/Toggle_Sound");
        Assert.False(ArchiveData.GetInstance().GetSoundIsOn());
        // Turning the sound toggle off sets the saved flag and mutes the controller's AudioSource
        // straight away.
        Assert.Equal(0f, GameObject.Find("GameController").GetComponent<AudioSource>().volume);

        // Keeps the current controller so the test can prove that Reload builds a new one.
        GameController first = GameController.instance;
        Click("Setting/Button_Reload");
        Wait(0.1f);
        // Reload reloads the current map's scene, cs4, rather than going back to the menu.
        Assert.Equal("cs4", SceneManager.GetActiveScene().name);
        Assert.NotSame(first, GameController.instance);

        Click("HUD/Button_Set");
        Click("Setting/Button_BackMainIn");
        Wait(0.5f);
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        // Leaving for the main menu shows an interstitial ad on the way out.
        Assert.Contains("ironSource: interstitial plays", Log);
    }

    [Fact]
    public void ReusedShotgunHitKeepsOneSetOfParticles()
    {
        // A hand-built hit object with one child named Particle, so the child count can be checked
        // after a disable and enable cycle.
        GameObject hit = new GameObject("ShotGunHit");
        new GameObject("Particle").transform.parent = hit.transform;
        hit.AddComponent<ShotGunHitParticle>();

        hit.SetActive(false);
        hit.SetActive(true);
        EngineLoop.Step(Frame);

        // The original child plus five more: the reactivation must not add a second set of five.
        Assert.Equal(1 + 5, hit.transform.childCount);
    }

    [Fact]
    public void AControllerWithNoSourceAssignedTakesItsOwnAtTheSoundSetting()
    {
        // Sound is saved as off before boot, so the controller has to read the saved setting
        // itself.
        ArchiveData.GetInstance().SetSoundIsOn(false);
        Boot();
        GameObject go = new GameObject("GameController");
        // The object stays inactive while the AudioSource and GameController are added, so the
        // controller's setup runs on activation, when the source already exists.
        go.SetActive(false);
        AudioSource source = go.AddComponent<AudioSource>();
        go.AddComponent<GameController>();

        go.SetActive(true);

        Assert.Equal(0f, source.volume);
    }
}
