/*
 * Covers a round from boot to end: the splash boot, the order of game states, debris spawning,
 * drag steering, camera follow and zoom, merging debris into planets, combat, the leaderboard, the
 * shrinking arena and the countdown. RoundTest keeps fixed screen and world points plus small UI
 * readers. hold pins a component in place for a count of 0.05 s frames, so edge and camera tests
 * can keep a character outside the arena or at a chosen spot while time passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using S = AppConst.GAMESTATE;

// Helpers shared by the round tests and the round rule tests.
public abstract class RoundTest : GameTest
{
    /// <summary>
    /// Centre of a 1080 by 1920 screen, used as the drag origin.
    /// </summary>
    protected static readonly Vector2 mid = new Vector2(540f, 960f);
    /// <summary>
    /// 150 units up, beyond the arena's starting radius of 130.
    /// </summary>
    protected static readonly Vector3 far = new Vector3(0f, 150f, 0f);

    protected static Text text(string name) { return any<Text>(name); }

    /// <summary>
    /// Reads a named child Text, such as Name, Mass or Rank, under a ScoreDisplay.
    /// </summary>
    protected static string score(string display, string part) { return any<ScoreDisplay>(display).transform.Find(part).GetComponent<Text>().text; }

    protected static Text killName { get { return text("KillMessage").transform.Find("Name").GetComponent<Text>(); } }

    // keeps c at a spot for frames of 0.05 s
    protected static void hold(Component c, Vector3 at, float seconds)
    {
        // Rounding guards against float error: 3.2 s gives 64 frames and 0.1 s gives 2, where
        // truncating 3.2f * 20 could drop a frame.
        for (int i = (int)Math.Round(seconds * 20); i > 0; i--) {
            c.transform.position = at;
            StandIn.Frame(0.05f);
        }
    }
}

public class RoundTests : RoundTest
{
    [Fact]
    public void boot_splashThenGame()
    {
        // Clearing the static arrays makes the splash boot load achievements, skins and names
        // again.
        AchievementManager.achievements = null;
        SkinLoader.skinArray = null;
        NameLoader.names = null;
        ObscuredPrefs.SetInt("gameCurrency", 7);
        Scenes.register();
        SceneManager.LoadScene("Splash");
        var splash = find<Image>("Splash");
        // The splash is fully opaque at 1.5 s and partly faded at 2.8 s with no player yet. By 3.1
        // s it is gone and the game waits in LOAD.
        StandIn.Run(1.5f);
        Assert.Equal(1f, splash.color.a, 2);
        StandIn.Run(1.3f);
        Assert.InRange(splash.color.a, 0.05f, 0.5f);
        Assert.Null(GameObject.Find("PlayerUFO"));
        StandIn.Run(0.3f);
        Assert.Null(GameObject.Find("Splash"));
        Assert.Equal(S.LOAD, state);
        Assert.Equal(16, AchievementManager.achievements.Length);
        Assert.Equal(8, SkinLoader.skinArray.Length);
        Assert.Equal(7, CurrencyManager.coin);
        Assert.Contains(enemy(1).getName(), NameLoader.names);
    }

    [Fact]
    public void roundFlow_statesInOrder()
    {
        boot();
        var seen = new List<S>();
        // The listener records every transition, and the recorded list is expected to begin with
        // LOAD.
        GameManager.addGameStateListener(seen.Add);
        click("PlayButton");
        kill(player);
        StandIn.Run(2.1f);
        // Escape from the clear screen returns to LOAD, and each of BackToStart and ExitSettings
        // then takes a fresh round from PLAY back to LOAD.
        StandIn.Key(KeyCode.Escape);
        StandIn.Frame();
        foreach (var back in new[] { "BackToStart", "ExitSettings" }) {
            click("PlayButton");
            click(back);
        }
        Assert.Equal(new[] { S.LOAD, S.PLAY, S.CLEAR, S.LOAD, S.PLAY, S.LOAD, S.PLAY, S.LOAD }, seen);
    }

    [Fact]
    public void stage_debrisSpawning()
    {
        boot();
        int n = activeDebris().Length;
        // With five clusters active, the debris count after boot must fall in this range.
        Assert.InRange(n, 120 + 5 * 20, 120 + 5 * 43);
        Assert.Equal(5, Resources.FindObjectsOfTypeAll<ClusterLifecycle>().Count(c => c.gameObject.activeSelf));
        var old = activeDebris();
        click("PlayButton");
        // 1.9 s of play adds 4 debris, each within the current spawn radius.
        StandIn.Run(1.9f);
        var added = activeDebris().Except(old).ToArray();
        Assert.Equal(4, added.Length);
        Assert.All(added, d => Assert.InRange(d.transform.position.magnitude, 0f, StageMaker.instance.spawnRadius));
        for (int i = 1; i < 4; i++) kill(enemy(i));
        feed(player, 13);
        StandIn.Run(2.1f);
        Assert.Equal(S.CLEAR, state);
        // After the clear, the debris count stays level over 2 s, because no more debris spawn.
        StandIn.Run(2.5f, 0.05f);
        n = activeDebris().Length;
        StandIn.Run(2f, 0.05f);
        Assert.Equal(n, activeDebris().Length);
    }

    [Fact]
    public void steering_dragMovesPlayer()
    {
        bootAndPlay();
        var p = player.transform;
        var start = p.position;
        // A 20 pixel drag leaves the player still, while a 200 pixel drag to the left moves it
        // left without flipping the sprite.
        StandIn.Press(mid);
        StandIn.Frame();
        StandIn.Move(mid + new Vector2(-20f, 0f));
        StandIn.Run(0.5f);
        Assert.Equal(start, p.position);
        StandIn.Move(mid + new Vector2(-200f, 0f));
        StandIn.Run(0.5f);
        Assert.True(p.position.x < start.x - 2f);
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        // Dragging right from x 89, the player moves right but stays within halfBgWidth and flips.
        // The travel also pushes achievement 11's progress past 90.
        p.position = new Vector3(89f, 0f, 0f);
        StandIn.Move(mid + new Vector2(200f, 0f));
        StandIn.Run(1f);
        Assert.InRange(p.position.x, 89.5f, CameraBoundary.halfBgWidth);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(AchievementManager.achievements[11].progress > 90);
    }

    [Fact]
    public void camera_followsAndZooms()
    {
        bootAndPlay();
        var cam = CameraBoundary.mainCam;
        // Thirteen debris give the player a second planet, and the zoom is expected at 45 + 1.4 ×
        // 2 = 47.8.
        feed(player, 13);
        StandIn.Run(2f);
        Assert.Equal(45f + 1.4f * 2, cam.orthographicSize, 1);
        hold(player, new Vector3(10f, 5f, 0f), 1f);
        Assert.True(Vector2.Distance(cam.transform.position, player.transform.position) < 0.5f);
        // Near the corner the camera is clamped inside a half extent of 90. With h at 47.8, x is
        // 90 - 47.8 × 1080/1920 ≈ 63.1 and y is 47.8 - 90 = -42.2.
        hold(player, new Vector3(75f, -75f, 0f), 1f);
        float h = cam.orthographicSize;
        Assert.Equal(90f - h * 1080 / 1920, cam.transform.position.x, 2);
        Assert.Equal(h - 90f, cam.transform.position.y, 2);
        // 1.6 s after the player dies, the camera has zoomed in to 6.
        kill(player, enemy(1));
        StandIn.Run(1.6f);
        Assert.Equal(6f, cam.orthographicSize, 0);
    }

    [Fact]
    public void merging_thirteenthDebrisMakesPlanet()
    {
        bootAndPlay();
        // Each debris fills 1/13 of the bar, and the loop stops once a second planet exists. At
        // that point the bar is empty, the mass reads 40 and 13 debris are counted.
        var fill = player.transform.Find("DebrisFill").GetComponent<Image>();
        float f = fill.fillAmount;
        feed(player, 1);
        Assert.Equal(f + 1f / 13, fill.fillAmount, 3);
        for (int i = 0; i < 13 && sc(player).getPlanetCount() < 2; i++) feed(player, 1);
        Assert.Equal(0f, fill.fillAmount);
        Assert.Equal("40", score("PlayerScore", "Mass"));
        Assert.Equal(13, ObscuredPrefs.GetInt("Total Debris Collected", 0));
    }

    [Fact]
    public void combat_planetKillsEnemy()
    {
        bootAndPlay();
        StandIn.Run(3f);
        var e = enemy(2);
        // A kill by the player hides the enemy, shows its name in its signature colour and pays 1
        // coin.
        strike(player, e);
        Assert.True(e.isDead);
        Assert.False(e.gameObject.activeSelf);
        Assert.True(text("KillMessage").gameObject.activeSelf);
        Assert.Equal(e.getName(), killName.text);
        Assert.Equal(e.signatureColor, killName.color);
        Assert.Equal(1, CurrencyManager.coin);
    }

    [Fact]
    public void playerDeath_killerShown()
    {
        bootAndPlay();
        StandIn.Run(3f);
        var e = enemy(1);
        // When the player dies, time stops and the message swaps roles. The main text names the
        // killer in its colour, and the Name child reads has killed you!.
        strike(e, player);
        Assert.True(player.isDead);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(e.getName(), text("KillMessage").text);
        Assert.Equal(e.signatureColor, text("KillMessage").color);
        Assert.Equal("has killed you!", killName.text);
        StandIn.Run(2.1f);
        Assert.Equal(S.CLEAR, state);
    }

    [Fact]
    public void leaderboard_topThreeAndCrown()
    {
        bootAndPlay();
        var crown = GameObject.Find("KingCrown").transform;
        // Thirteen debris give enemy 2 a mass of 40 and the top spot while the others show 20, and
        // the crown sits 3.5 above the leader.
        feed(enemy(2), 13);
        Assert.Equal(enemy(2).getName(), score("Score1", "Name"));
        Assert.Equal("40", score("Score1", "Mass"));
        Assert.Equal("20", score("Score3", "Mass"));
        Assert.NotEqual("1", score("PlayerScore", "Rank"));
        Assert.Equal(enemy(2).transform.position + new Vector3(0f, 3.5f, 0f), crown.position);
        // Twenty-six debris lift the player to 60 and rank 1. Killing enemy 2 then drops it from
        // the board, leaving 20 in the second row.
        feed(player, 26);
        Assert.Equal("PLAYER", score("Score1", "Name"));
        Assert.Equal("60", score("Score1", "Mass"));
        Assert.Equal("2", score("Score2", "Rank"));
        Assert.Equal("40", score("Score2", "Mass"));
        Assert.Equal("1", score("PlayerScore", "Rank"));
        Assert.Equal(player.transform.position + new Vector3(0f, 3.5f, 0f), crown.position);
        kill(enemy(2));
        Assert.Equal("20", score("Score2", "Mass"));
    }

    [Fact]
    public void arena_shrinksAndCloudKills()
    {
        bootAndPlay();
        float t0 = Time.time;
        StandIn.Run(5f, 0.05f);
        // After 5 s, u is 0.95 and u³ about 0.857, so the radius is about 130 - 122 × 0.143 ≈
        // 112.6, and the spawn radius matches it.
        float r = find<CircleCollider2D>("OuterEdge").radius, u = 1f - (Time.time - t0) / 100f;
        Assert.Equal(130f - 122f * (1f - u * u * u), r, 0);
        Assert.Equal(r, StageMaker.instance.spawnRadius);
        // Three seconds outside show the GTFO warning, and half a second more kills the player
        // with the Deadly cloud message.
        hold(player, far, 3f);
        Assert.True(GameObject.Find("GTFO") != null);
        Assert.False(player.isDead);
        hold(player, far, 0.5f);
        Assert.True(player.isDead);
        Assert.Equal("Deadly cloud", text("KillMessage").text);
    }

    [Fact]
    public void timer_countsDown()
    {
        boot();
        player.transform.position = new Vector3(0f, 8f, 0f);
        click("PlayButton");
        var t = text("PlayTimer");
        // The 60 s countdown rounds the time left upward: 1.5 s shows 59, and 50.5 s leaves 9.5,
        // shown as 10 in white. At 9 the text is tinted, and at zero it reads Fight to death!
        // while the round keeps going. 3 s later the camera is at 15 and the intense track plays.
        StandIn.Run(1.5f, 0.05f);
        Assert.Equal("59", t.text);
        StandIn.Run(49f, 0.05f);
        Assert.Equal("10", t.text);
        Assert.Equal(Color.white, t.color);
        StandIn.Run(1f, 0.05f);
        Assert.Equal("9", t.text);
        Assert.Equal(new Color(1f, 0.9f, 0.9f, 1f), t.color);
        StandIn.Run(9f, 0.05f);
        Assert.Equal("Fight to death!", t.text);
        Assert.Equal(S.PLAY, state);
        StandIn.Run(3f, 0.05f);
        Assert.Equal(15f, CameraBoundary.mainCam.orthographicSize, 1);
        Assert.Equal("intense", AudioManager.instance.GetComponents<AudioSource>()[0].clip.name);
    }
}
