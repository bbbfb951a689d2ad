using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Lean.Touch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh host, a fresh data folder and cleared static events.
public abstract class GameTest
{
    protected GameTest()
    {
        StandIn.Reset();
        PlayerPrefs.DeleteAll();
        foreach (var file in Directory.GetFiles(Application.persistentDataPath, "*.json")) File.Delete(file);
        CharacterBehaviour.onDeathNotify = null;
        PlayerBehaviour.onAttract = null;
        CurrencyManager.onCoinEarned = null;
        CurrencyManager.onCoinChanged = null;
        foreach (var name in new[] { "OnFingerDown", "OnFingerSet", "OnFingerUp" }) {
            typeof(LeanTouch).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        foreach (var item in new[] { "debrisTracker", "doubleExp", "extraLife", "morePlanet" }) ItemActivator.toggleItem(item, false);
        AchievementManager.unlockedAchievementIndex.Clear();
        AchievementManager.revengeTarget = null;
        Facebook.Unity.FB.loggedEvents.Clear();
        AdManager.isNoAds = false;
        Application.platform = RuntimePlatform.Android;
        UnityEngine.Random.InitState(1);
    }

    // loads Splash and runs until the Game scene is up and has had its first frame
    protected static void boot()
    {
        Scenes.register();
        SceneManager.LoadScene("Splash");
        for (int i = 0; i < 600 && GameObject.Find("PlayerUFO") == null; i++) StandIn.Frame();
        StandIn.Frame();
    }

    protected static void bootAndPlay()
    {
        boot();
        click("PlayButton");
        StandIn.Frame();
    }

    protected static AppConst.GAMESTATE state { get { return GameManager.instance.gameState.Value; } }

    protected static T find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    protected static T any<T>(string name) where T : Component
    {
        return Resources.FindObjectsOfTypeAll<T>().First(c => c.name == name);
    }

    protected static void click(string name) { any<Button>(name).onClick.Invoke(); }

    protected static PlayerBehaviour player { get { return any<PlayerBehaviour>("PlayerUFO"); } }

    protected static CharacterBehaviour enemy(int i) { return any<CharacterBehaviour>("Enemy" + i); }

    protected static GravityAffectee[] activeDebris()
    {
        return Resources.FindObjectsOfTypeAll<GravityAffectee>().Where(d => d.gameObject.activeInHierarchy).ToArray();
    }

    // what PlanetDamage does to a character it touches
    protected static void kill(CharacterBehaviour cb, CharacterBehaviour by = null)
    {
        var h = cb.GetComponent<IHurtable>();
        h.setKiller(by);
        h.getHurt(float.PositiveInfinity);
    }

    protected static SatelliteController sc(CharacterBehaviour cb) { return cb.GetComponentInChildren<SatelliteController>(); }

    protected static Transform planet(CharacterBehaviour cb) { return cb.GetComponentInChildren<PlanetDamage>().transform; }

    // moves `by` so that its first planet lies on the victim, whose own planets are switched off
    protected static void strike(CharacterBehaviour by, Component victim, bool shield = true)
    {
        if (shield) sc(victim.GetComponent<CharacterBehaviour>()).toggleColliders(false);
        by.transform.position += victim.transform.position - planet(by).position;
        StandIn.Frame();
    }

    // drops one pooled debris on the character, as if it flew into it
    protected static void feed(CharacterBehaviour cb, int count)
    {
        for (int i = 0; i < count; i++) {
            Lean.Pool.LeanPool.Spawn(PoolManager.instance.getPrefab("Debris0"), cb.transform.position, Quaternion.identity);
            StandIn.Frame();
        }
    }
}
