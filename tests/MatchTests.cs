/*
 * Starts a match the way a player does and drives it to its outcomes. The base class opens map 1
 * from the lobby, finds living enemies among the scene roots, and kills them until none spawn. The
 * tests check the spawn points and the HUD, kills and headshots, the player dying, and walking
 * with the joystick.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A match on map 1, started from the lobby as a player starts it.
/// </summary>
public abstract class MatchTest : GameTest
{
    /// <summary>
    /// From the lobby: Play opens the chooser at the saved level of map 1, Play again loads it.
    /// </summary>
    protected static void StartMatch(int savedLevel = 1)
    {
        // The level is saved before Boot so the chooser opens at it.
        ArchiveData.GetInstance().SetMapLevel("ChooseMapBtn1", savedLevel);
        Boot();
        // The first Play opens the chooser, the second loads the map, and the wait lets the scene
        // finish loading.
        Click("Bottom/Button_Play");
        Click("Bottom/Button_Play");
        Wait(0.5f);
    }

    protected static Health[] Enemies
    {
        // An enemy is any scene root carrying a Health component; the list is rebuilt on every
        // read.
        get { return EngineLoop.Roots().Select(r => r.GetComponent<Health>()).Where(h => h != null).ToArray(); }
    }

    protected static void KillAll()
    {
        // Re-queries after each kill because dead enemies leave and replacements spawn, so the
        // loop only ends once no enemy is left.
        for (Health[] alive = Enemies; alive.Length > 0; alive = Enemies)
        {
            // 1000 damage kills outright; one frame is stepped so the death is handled before the
            // next query.
            alive[0].Damage(1000f, false);
            EngineLoop.Step(Frame);
        }
    }

    protected static void Win()
    {
        // The first enemies appear about two seconds in, so the wait lets them spawn before they
        // are killed.
        Wait(2.1f);
        KillAll();
        Wait(2.1f);
    }
}

public class MatchTests : MatchTest
{
    [Fact]
    public void EnemiesSpawnAtTheSpawnPointsAndTheHudShowsTheMatch()
    {
        StartMatch();
        Assert.Equal("cs4", SceneManager.GetActiveScene().name);
        // Enemies only appear after a delay, so none exist right after loading.
        Assert.Empty(Enemies);

        Wait(2f);

        // The spawn tag is spelled "spwan" in the scene, and the lookup must use it as it stands.
        Vector3[] spawns = GameObject.FindGameObjectsWithTag("spwan").Select(s => s.transform.position).ToArray();
        Assert.Equal(2, Enemies.Length);
        // Each enemy stands exactly on one of the tagged spawn positions.
        Assert.All(Enemies, e => Assert.Contains(e.transform.position, spawns));
        Assert.Equal("2/2", TextOf("HUD/Text_Enemy"));
        Assert.Equal("100", TextOf("HUD/Text_HP"));
        Assert.Equal("30/0", TextOf("HUD/Text_Clip"));
        Assert.Equal("1", TextOf("HUD/Text_Level"));
        Assert.Equal("01:28", TextOf("HUD/Text_Clock"));
    }

    [Fact]
    public void KillsCountHeadshotsShowTheBannerAndTheLivingAreReplaced()
    {
        StartMatch(5);
        Wait(2.1f);
        Assert.Equal(2, Enemies.Length);
        // At saved level 5 the match counts 7 enemies in all, with two alive at a time.
        Assert.Equal("7/7", TextOf("HUD/Text_Enemy"));

        Enemies[0].Damage(100f, true);
        EngineLoop.Step(Frame);
        Assert.Equal(1, GameManager.Instance.headShotNum);
        Assert.NotNull(GameObject.Find("HUD/HeadShoot"));
        // A killed enemy is replaced, so two are still alive.
        Assert.Equal(2, Enemies.Length);

        KillAll();
        Assert.Equal(7, GameManager.Instance.killEnemyNum);
        Assert.Equal("0/7", TextOf("HUD/Text_Enemy"));
        // Killing enemies drops weapon pickups into the SpawnPool.
        Assert.NotEmpty(GameObject.Find("SpawnPool").GetComponentsInChildren<PickUpWeaponItem>());
    }

    [Fact]
    public void APlayerShotDeadLosesTheMatchWithTheKillsSoFar()
    {
        StartMatch();
        Wait(2.1f);
        // One kill is made first so the lose screen has a kill count to show.
        Enemies[0].Damage(100f, false);
        vp_FPPlayerDamageHandler player = GameObject.Find("Player").GetComponent<vp_FPPlayerDamageHandler>();

        player.Damage(30f);
        EngineLoop.Step(Frame);
        Assert.Equal("70", TextOf("HUD/Text_HP"));
        // 80 more damage is more than the 70 HP left, so the player dies and the lose title
        // appears.
        player.Damage(80f);
        Wait(2.1f);

        Assert.True(Shown("UIFinish/Title_Lose"));
        Assert.Equal("1", TextOf("UIFinish/Text_Kills"));
    }

    [Fact]
    public void HoldingTheWalkJoystickMovesThePlayerForward()
    {
        StartMatch();
        // Holding the stick fully forward for a second should carry the player past z = 3.
        GameObject.Find("WalkController").GetComponent<ETCJoystick>().axisValue = new Vector2(0f, 1f);

        Wait(1f);

        Assert.True(GameObject.Find("Player").transform.position.z > 3f);
    }
}
