// The start: loads the Splash scene on the stand-in, taps Play, plays the user's finger for one round and prints what the game shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The touch stays on this point and is moved 200 units off it along the direction steer
    /// returns, or back onto it when that direction is zero.
    /// </summary>
    static readonly Vector2 _center = new Vector2(540f, 960f);

    public static void Main()
    {
        // A fixed seed makes each run draw the same random sequence.
        UnityEngine.Random.InitState(7);
        Scenes.register();
        SceneManager.LoadScene("Splash");
        GameManager.addGameStateListener(state => Console.WriteLine("[{0,6:F1}s] state {1}", Time.time, state));
        // Only the name is recorded here. The loop prints it after the frame in which the death
        // happened, together with the KillMessage texts of that moment.
        CharacterBehaviour.onDeathNotify += dead => _dead = dead.getName();

        // Waits at most 600 frames for the Game scene's PlayerUFO, then runs one more frame before
        // the debris are counted.
        for (int i = 0; i < 600 && GameObject.Find("PlayerUFO") == null; i++) StandIn.Frame();
        StandIn.Frame();
        Console.WriteLine("stage: {0} debris", activeDebris().Length);

        GameObject.Find("PlayButton").GetComponent<Button>().onClick.Invoke();
        var player = GameObject.Find("PlayerUFO").GetComponent<PlayerBehaviour>();
        var satellites = player.GetComponentInChildren<SatelliteController>();
        var timer = GameObject.Find("PlayTimer").GetComponent<Text>();
        StandIn.Press(_center);
        StandIn.Frame();
        int lastPlanets = 0;
        // Runs at most 150 × 60 = 9000 frames and ends early at CLEAR; every 600th frame also
        // prints the timer.
        for (int frame = 1; frame <= 150 * 60 && GameManager.instance.gameState.Value != AppConst.GAMESTATE.CLEAR; frame++) {
            if (!player.isDead) StandIn.Move(_center + steer(player, satellites.getPlanetCount()) * 200f);
            StandIn.Frame();
            if (_dead != null) printKill();
            if (satellites.getPlanetCount() != lastPlanets) {
                lastPlanets = satellites.getPlanetCount();
                Console.WriteLine("[{0,6:F1}s] player planets {1}, {2}", Time.time, lastPlanets, scores());
            }
            if (frame % 600 == 0) Console.WriteLine("[{0,6:F1}s] timer \"{1}\", {2}", Time.time, timer.text, scores());
        }
        StandIn.Release();
        StandIn.Run(1f);

        Console.WriteLine("leaderboard: {0}", scores());
        Console.WriteLine("coins {0}/{1}, rank {2} ({3}), this round {4}", CurrencyManager.coin, CurrencyManager.goal, CurrencyManager.rank, CurrencyManager.getRankKey(), CurrencyManager.coinsEaredThisRound);
        for (int i = 0; i < AchievementManager.achievements.Length; i++) {
            if (AchievementManager.isUnlocked(i)) Console.WriteLine("achievement unlocked: {0} ({1})", i, AchievementManager.achievements[i].description);
        }
    }

    static GravityAffectee[] activeDebris()
    {
        // FindObjectsOfTypeAll also returns inactive copies, so only pieces active in the
        // hierarchy with their collider on count. GravityAffectee turns the collider off when a
        // piece is collected.
        return Resources.FindObjectsOfTypeAll<GravityAffectee>().Where(d => d.gameObject.activeInHierarchy && d.GetComponent<CircleCollider2D>().enabled).ToArray();
    }

    // collect debris away from the enemies until there are two planets, then stand off from the nearest enemy:
    // close in when it has no planet left, else just outside the reach of its planet
    static Vector2 steer(PlayerBehaviour player, int planets)
    {
        Vector2 from = player.transform.position;
        // With the OuterEdge radius of 130 from Scenes, safe is 124; beyond it the player heads
        // straight back toward the origin.
        float safe = GameObject.Find("OuterEdge").GetComponent<CircleCollider2D>().radius - 6f;
        if (from.magnitude > safe) return -from.normalized;
        var enemies = Resources.FindObjectsOfTypeAll<CharacterBehaviour>().Where(c => !c.isPlayer && !c.isDead).ToArray();
        if (planets >= 2 || (planets > 0 && enemies.Any(e => e.GetComponentInChildren<SatelliteController>().getPlanetCount() == 0))) {
            var enemy = enemies.OrderBy(e => Vector2.Distance(from, e.transform.position)).FirstOrDefault();
            if (enemy != null) {
                Vector2 at = enemy.transform.position;
                float standOff = enemy.GetComponentInChildren<SatelliteController>().getPlanetCount() == 0 ? 6f : 11f;
                var spot = at + (from - at).normalized * standOff;
                // Example: player at (30, 0) and an enemy with planets at (0, 0) give the spot
                // (11, 0), 19 away, so the result is (-1, 0). Within 8 of the spot it returns
                // zero.
                return Vector2.Distance(from, spot) <= 8f ? Vector2.zero : (spot - from).normalized;
            }
        }
        // A piece qualifies only inside the safe radius and more than 14 from every enemy; with no
        // enemies left, any such piece qualifies.
        var debris = activeDebris().Where(d => ((Vector2)d.transform.position).magnitude < safe
            && enemies.All(e => Vector2.Distance(d.transform.position, e.transform.position) > 14f)).ToArray();
        if (debris.Length == 0) return Vector2.zero;
        return ((Vector2)debris.OrderBy(d => Vector2.Distance(from, d.transform.position)).First().transform.position - from).normalized;
    }

    static string scores()
    {
        // Higher rows come first, so the rows Scenes stacks downward print top to bottom, each as
        // its Rank, Name and Mass texts.
        return string.Join(" | ", Resources.FindObjectsOfTypeAll<ScoreDisplay>().OrderByDescending(s => s.transform.position.y)
            .Select(s => string.Join(" ", s.GetComponentsInChildren<Text>(true).Select(t => t.text)).Trim()));
    }

    /// <summary>
    /// Holds the name of a character that died during the last frame, or null when none did; if two
    /// die in one frame, only the later name is kept.
    /// </summary>
    static string _dead;

    static void printKill()
    {
        var message = GameObject.Find("KillMessage");
        Console.WriteLine("[{0,6:F1}s] {1} died, kill message: \"{2} {3}\", coins {4}", Time.time, _dead, message.GetComponent<Text>().text,
            message.transform.Find("Name").GetComponent<Text>().text, CurrencyManager.coin);
        _dead = null;
    }
}
