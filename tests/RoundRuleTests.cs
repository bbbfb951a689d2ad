/*
 * Checks how a round ends and what happens inside it: the last death with only the player alive
 * clearing after slow motion, pause and resume, the outer-edge death timer, planets breaking each
 * other, and the player's extra life. The tests use the RoundTest helpers for holding a character
 * at a spot and reading UI text, and compare game state against the GAMESTATE values.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using S = AppConst.GAMESTATE;

public class RoundRuleTests : RoundTest
{
    [Fact]
    public void massTracker_lastDeathAloneClearsAfterSlowMotion()
    {
        bootAndPlay();
        var mt = MassTracker.instance;
        kill(enemy(1));
        // Reporting an already dead enemy a second time returns 0.
        Assert.Equal(0, mt.characterDies(enemy(1)));
        kill(enemy(2));
        Assert.Equal(S.PLAY, state);
        Assert.Equal(1f, Time.timeScale);
        // The third death leaves the player alone: the second score row empties, time slows to 0.1
        // and isLast turns true.
        kill(enemy(3));
        Assert.Equal("", score("Score2", "Mass"));
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(mt.isLast());
        // The clear waits about 2 s: the state is still PLAY at 1.9 s and CLEAR by 2.1 s, with
        // normal speed restored.
        StandIn.Run(1.9f);
        Assert.Equal(S.PLAY, state);
        StandIn.Run(0.2f);
        Assert.Equal(S.CLEAR, state);
        Assert.Equal(1f, Time.timeScale);
        // The sorted list holds the enemies in order of death with the survivor last. Feeding
        // after the clear changes neither the speed nor the list.
        Assert.Equal(new CharacterBehaviour[] { enemy(1), enemy(2), enemy(3), player }, mt.getSortedList().Select(p => p.Key));
        feed(player, 13);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(4, mt.getSortedList().Count);
    }

    [Fact]
    public void pauseThenResume_roundGoesOnOnce()
    {
        bootAndPlay();
        float t0 = Time.time;
        kill(enemy(1));
        StandIn.Run(1.4f, 0.05f);
        var old = activeDebris();
        // Pausing and resuming must not repeat round events: only 3 new debris appear, the tracker
        // holds the one death, and the timer reads 58.
        GameStateChanger.toPause();
        GameStateChanger.toPlay();
        StandIn.Run(1.2f, 0.05f);
        Assert.Equal(3, activeDebris().Except(old).Count());
        Assert.Equal(new[] { enemy(1) }, MassTracker.instance.getSortedList().Select(p => p.Key));
        Assert.Equal(1, sc(player).getPlanetCount());
        Assert.Equal("58", text("PlayTimer").text);
        // The arena radius is 130 - 122(1 - u³) with u = 1 - elapsed/100. After 2.6 s, u is 0.974
        // and u³ is about 0.924, giving a radius of about 120.7.
        float u = 1f - (Time.time - t0) / 100f;
        Assert.Equal(130f - 122f * (1f - u * u * u), find<CircleCollider2D>("OuterEdge").radius, 0);
    }

    [Fact]
    public void outerEdge_deathTimerAndReentry()
    {
        bootAndPlay();
        var e = enemy(1);
        var home = e.transform.position;
        // Returning inside resets the outside time, so 3.2 s out, a return, then 3.2 s out again
        // is survivable, while 0.2 s more kills. An edge death leaves no killer name.
        hold(e, far, 3.2f);
        hold(e, home, 0.1f);
        hold(e, far, 3.2f);
        Assert.False(e.isDead);
        hold(e, far, 0.2f);
        Assert.True(e.isDead);
        Assert.Null(e.getKillerName());
    }

    [Fact]
    public void planetDamage_planetsBreakEachOther_planetKillsOther()
    {
        bootAndPlay();
        StandIn.Run(3f);
        var (a, b) = (enemy(1), enemy(2));
        int n = activeDebris().Length;
        // Shifting b by the gap between the two planets makes them overlap. Both planets break
        // into 12 debris without killing either owner, and enemy 3's strike then kills a and is
        // named as its killer.
        b.transform.position += planet(a).position - planet(b).position;
        StandIn.Frame();
        Assert.Equal(0, sc(a).getPlanetCount() + sc(b).getPlanetCount());
        Assert.False(a.isDead || b.isDead);
        Assert.Equal(n + 12, activeDebris().Length);
        strike(enemy(3), a, false);
        Assert.True(a.isDead);
        Assert.Equal(enemy(3).getName(), a.getKillerName());
    }

    [Fact]
    public void player_extraLifeThenFinalDeath()
    {
        bootAndPlay();
        StandIn.Run(3f);
        // With debrisTracker on, the first hit costs a life instead of killing: there is no slow
        // motion, the attacker becomes revengeTarget, a LifeLoss effect plays, and the collider is
        // back on within 2.6 s.
        ItemActivator.toggleItem("debrisTracker", true);
        var e = enemy(1);
        strike(e, player);
        Assert.False(player.isDead);
        Assert.Equal(1f, Time.timeScale);
        Assert.Same(e, AchievementManager.revengeTarget);
        Assert.Contains(Resources.FindObjectsOfTypeAll<ParticleSystem>(), p => p.name.StartsWith("LifeLoss") && p.gameObject.activeSelf);
        StandIn.Run(2.6f);
        Assert.True(player.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(S.PLAY, state);
        kill(player, e);
        Assert.True(player.isDead);
        StandIn.Run(2.1f);
        Assert.Equal(S.CLEAR, state);
    }
}
