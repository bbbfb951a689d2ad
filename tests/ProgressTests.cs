/*
 * Holds shared progress helpers and feature tests for coins and ranks, achievements, statistics,
 * skins, names, items, settings, rewarded video, purchases, analytics and effects. ProgressBase
 * adds helpers on top of GameTest for the tests in both progress files. They resolve save paths,
 * read one array from a saved JSON file, fire an IAP listener's completion event with an
 * optionally paid receipt, and check activity, the no_ads pref and the first AudioSource. Each
 * test boots, drives the game through clicks, kills, feeding and time steps, then checks managers,
 * prefs, saved JSON and UI objects.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using Xunit;
using AM = AchievementManager;
using CM = CurrencyManager;

public abstract class ProgressBase : GameTest
{
    protected static string data(string file) { return Path.Combine(Application.persistentDataPath, file); }

    /// <summary>
    /// The file is read from disk on each call, so assertions see what was saved rather than the
    /// in-memory arrays. GetProperty throws if the named array is missing.
    /// </summary>
    protected static JsonElement json(string file, string array)
    {
        return JsonDocument.Parse(File.ReadAllText(data(file))).RootElement.GetProperty(array);
    }

    /// <summary>
    /// A paid receipt is marked before the listener's completion event is invoked; an unpaid one is
    /// passed as is.
    /// </summary>
    protected static void buy(string listener, string receipt, bool paid)
    {
        if (paid) CrossPlatformValidator.markPaidForTest(receipt);
        any<IAPListener>(listener).onPurchaseComplete.Invoke(new Product(receipt));
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as inactive.
    /// </summary>
    protected static bool active(string name) { return any<Component>(name).gameObject.activeInHierarchy; }

    protected static bool noAds { get { return ObscuredPrefs.GetBool("no_ads", false); } }

    /// <summary>
    /// Tests treat the first AudioSource on AudioManager as the background music track.
    /// </summary>
    protected static AudioSource bgm { get { return AudioManager.instance.GetComponents<AudioSource>()[0]; } }
}

public class ProgressTests : ProgressBase
{
    [Fact]
    public void coins_enemyDeathPaysAndRanksUp()
    {
        // With 74 coins at rank 0, one kill reaches 75, equal to the goal and not yet a rank up.
        // The next kill reaches 76, raising the rank to 1 with 1 coin carried and a goal of 115.
        ObscuredPrefs.SetInt("gameCurrency", 74);
        bootAndPlay();
        Assert.Equal(AppConst.RANKS.KEYS[0], CM.getPrevRankKey());
        kill(enemy(1));
        Assert.Equal((75, 0), (CM.coin, CM.rank));
        kill(enemy(2));
        Assert.Equal((1, 1, 115), (CM.coin, CM.rank, CM.goal));
        // All three values are persisted together, under gameCurrency, rankkk and
        // rankProgressGoal.
        Assert.Equal((1, 1, 115), (ObscuredPrefs.GetInt("gameCurrency", 0), ObscuredPrefs.GetInt("rankkk", 0), ObscuredPrefs.GetInt("rankProgressGoal", 0)));
        Assert.Equal(AppConst.RANKS.KEYS[1], CM.getRankKey());
        while (CM.rank < 13) CM.addCurrency(CM.goal);
        // The loop above adds exactly the current goal on each pass, raising the rank by one while
        // keeping the carried coin. At rank 13 both the current and the previous rank key read
        // KEYS[11].
        Assert.Equal((AppConst.RANKS.KEYS[11], AppConst.RANKS.KEYS[11]), (CM.getRankKey(), CM.getPrevRankKey()));
    }

    [Fact]
    public void achievements_firstBloodUnlocksSkinAndRoundResets()
    {
        bootAndPlay();
        // Achievement 9 gets progress only so that the round reset below can be seen zeroing it.
        AM.progressAchievement(9, 2);
        // A kill credited to the player unlocks achievement 7, which unlocks skin 3 and writes
        // progress 1 to achievements.json.
        kill(enemy(1), player);
        Assert.True(AM.isUnlocked(7));
        Assert.Equal("unlocked", SkinLoader.skinArray[3].type);
        Assert.Equal((7, "skin_3"), AM.unlockedAchievementIndex.Select(p => (p.Key, p.Value)).Single());
        Assert.Equal(1, json("achievements.json", "achievementArray")[7].GetProperty("progress").GetInt32());
        // Escape during play followed by one frame returns to LOAD, which zeroes achievement 9 and
        // sets isFirstBlood again for the next round.
        StandIn.Key(KeyCode.Escape);
        StandIn.Frame();
        Assert.Equal((AppConst.GAMESTATE.LOAD, 0, true), (state, AM.achievements[9].progress, AM.isFirstBlood));
    }

    [Fact]
    public void statistics_killsCoinsDebrisSaved()
    {
        bootAndPlay();
        // Total debris may already be non-zero after boot, so only its increase of 3 is checked.
        int debris = ObscuredPrefs.GetInt("Total Debris Collected", 0);
        kill(enemy(1), player);
        feed(player, 3);
        Assert.Equal(new[] { 1, 1, debris + 3 }, new[] { "Kill Count", "Total Coin", "Total Debris Collected" }.Select(k => ObscuredPrefs.GetInt(k, 0)));
    }

    [Fact]
    public void skins_previewSelectAndEnemySkins()
    {
        // Days played is set before boot; with 49 days the test expects at least one of the three
        // enemies to wear a non-zero skin index.
        PlayerPrefs.SetInt("totalDaysPlayed", 49);
        boot();
        Assert.Contains(new[] { 1, 2, 3 }, i => enemy(i).GetComponent<EnemySkinSelector>().getSkinIndex() > 0);
        var sr = player.GetComponent<SpriteRenderer>();
        click("NextSkin");
        // Previewing the next skin shows skin_1 with a red channel of 0.3, along with its
        // description line.
        Assert.Equal((1, "skin_1", 0.3f), (player.GetComponent<AppliedSkin>().getSkinIndex(), sr.sprite.name, sr.color.r));
        Assert.Equal("Move speed +10%", any<Text>("DescOne").text);
        // Leaving without selecting keeps the saved index 0 and restores skin_core.
        click("BackToStart");
        Assert.Equal((0, "skin_core"), (ObscuredPrefs.GetInt("SkinIndex", -1), sr.sprite.name));
        SkinLoader.unlockAdSkin();
        // unlockAdSkin opens either slot 6 or 7, so k follows whichever it was. PrevSkin wraps
        // from 0, so 8 minus k clicks reach k: one click for 7, two for 6.
        int k = SkinLoader.skinArray[6].type == "unlocked" ? 6 : 7;
        for (int i = k; i < 8; i++) click("PrevSkin");
        click("BackToStart");
        Assert.Equal((k, Color.white), (ObscuredPrefs.GetInt("SkinIndex", -1), sr.color));
    }

    [Fact]
    public void names_enemiesFromListPlayerSaved()
    {
        boot();
        // Names are split on CRLF with empty entries dropped, so the resource file is expected to
        // use CRLF line endings.
        var names = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "first-names.txt")).Split("\r\n", StringSplitOptions.RemoveEmptyEntries);
        for (int i = 1; i < 4; i++) Assert.Contains(enemy(i).getName(), names);
        player.setName("Zed");
        Assert.Equal(("Zed", "Zed"), (player.getName(), ObscuredPrefs.GetString("P_NAME", "")));
    }

    [Fact]
    public void items_toggledAndResetOnClear()
    {
        bootAndPlay();
        ItemActivator.toggleItem("morePlanet", true);
        Assert.True(ItemActivator.isActive("morePlanet"));
        // Player death ends the round after 2.1 s. The clear switches off active items, and with
        // the player dead, WIN stays locked.
        kill(player);
        StandIn.Run(2.1f);
        Assert.Equal(AppConst.GAMESTATE.CLEAR, state);
        Assert.False(ItemActivator.isActive("morePlanet"));
        Assert.False(AM.isUnlocked(Achievement.Type.WIN));
    }

    [Fact]
    public void settings_bgmToggleSavedAndQuitPopup()
    {
        boot();
        var icon = any<Image>("Icon");
        Assert.Equal((false, "icon_bgm_on"), (bgm.mute, icon.sprite.name));
        // Muting updates the audio source, the icon sprite and the BGM pref together.
        click("BGMButton");
        Assert.Equal((true, "icon_bgm_off", false), (bgm.mute, icon.sprite.name, ObscuredPrefs.GetBool("BGM", true)));
        // Escape on the start screen opens the quit popup on PPAP, and its QuitButton requests
        // application quit.
        StandIn.Key(KeyCode.Escape);
        StandIn.Frame();
        Assert.True(any<DailyPopup>("PPAP").quit.activeSelf);
        click("QuitButton");
        Assert.True(Application.isQuitRequested);
    }

    [Fact]
    public void rewardedVideo_spinPanelPaysRoundCoinsAgain()
    {
        bootAndPlay();
        // Two kills pay 2 coins. The spin panel appears only after DoubleCoinButton, which pays
        // the round's coins again for a total of 4.
        kill(enemy(1));
        kill(enemy(2));
        Assert.False(active("SpinPanel"));
        click("DoubleCoinButton");
        Assert.True(active("SpinPanel"));
        Assert.Equal((4, 4), (CM.coin, CM.coinsEaredThisRound));
    }

    [Fact]
    public void purchase_boosterPackPaidRemovesAds()
    {
        boot();
        click("NoAds");
        Assert.True(active("BoosterPack"));
        StandIn.Run(0.5f);
        // An unpaid booster purchase closes the pack but leaves ads on. A paid one turns ads off,
        // hides NoAds and logs a 3.99 USD purchase event.
        buy("BuyButton", "booster-unpaid", false);
        StandIn.Run(0.5f);
        Assert.Equal((false, false, false), (AdManager.isNoAds, noAds, active("BoosterPack")));
        click("NoAds");
        StandIn.Run(0.5f);
        buy("BuyButton", "booster-paid", true);
        Assert.Equal((true, true, false), (AdManager.isNoAds, noAds, active("NoAds")));
        Assert.Contains("Booster Pack value=3.99 fb_currency=USD", FB.loggedEvents);
    }

    [Fact]
    public void analytics_fbInitOnceAndSkinUnlockLogged()
    {
        // FB.IsInitialized is static, so it is cleared through reflection so that this boot has to
        // initialise it.
        typeof(FB).GetProperty("IsInitialized").SetValue(null, false);
        bootAndPlay();
        Assert.True(FB.IsInitialized);
        // Exactly one FacebookManager must exist after boot, and initialising must not request
        // quit.
        Assert.Single(Resources.FindObjectsOfTypeAll<FacebookManager>());
        Assert.False(Application.isQuitRequested);
        kill(enemy(1), player);
        // The skin unlock event is logged on the next frame, not during the kill itself.
        Assert.Empty(FB.loggedEvents);
        StandIn.Frame();
        Assert.Equal("Skin Unlocked Name=Skin Unlocked Number=1", FB.loggedEvents.Single());
    }

    [Fact]
    public void effects_fanfareOnWinAndParts()
    {
        bootAndPlay();
        // One object carries every small effect component so each can be driven directly.
        var go = new GameObject("Part", typeof(SpriteRenderer), typeof(ParticleSystem), typeof(ParticlePlayer), typeof(SpriteChange), typeof(ShrinkToVisible), typeof(PlanetData));
        go.transform.SetParent(player.transform);
        var pp = go.GetComponent<ParticlePlayer>();
        pp.playParticle();
        pp.emitParticles(5);
        // setIndependant detaches the object from the player, leaving its parent null.
        pp.setIndependant();
        var ps = go.GetComponent<ParticleSystem>();
        Assert.Equal((true, 5, null), (ps.isPlaying, ps.emitted, go.transform.parent));
        var sc = go.GetComponent<SpriteChange>();
        sc.targetSpriteRenderer = go.GetComponent<SpriteRenderer>();
        sc.changeSprite("img_grade_gold_1");
        Assert.Equal("img_grade_gold_1", sc.targetSpriteRenderer.sprite.name);
        var pd = go.GetComponent<PlanetData>();
        // setHp sets the maximum, so 180 of 360 gives a ratio of 0.5. At that ratio 3 debris are
        // expected, and a possible debris level of 12 reads back as 9.
        pd.setHp(360f);
        pd.hp = 180f;
        pd.possibleDebrisLevel = 12;
        Assert.Equal((0.5f, 3, 9), (pd.getHpRatio(), pd.getDebrisSpawnCount(), pd.getPossibleDebrisLevel()));
        var wave = player.GetComponentInChildren<ShockwaveEffect>();
        wave.playEffect();
        // Shrinking with 0 leaves a local scale of 0.5 after 2.1 s, while the shockwave is still
        // playing; it has stopped 1.3 s later.
        go.GetComponent<ShrinkToVisible>().shirinkToVisible(0f);
        StandIn.Run(2.1f);
        Assert.Equal((0.5f, true), (go.transform.localScale.x, wave.GetComponent<ParticleSystem>().isPlaying));
        StandIn.Run(1.3f);
        Assert.False(wave.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(player.GetComponent<PlanetDepth>().isEvolvable());
        // waitForSeconds must return the same cached object for equal durations.
        Assert.Same(SomeUtils.waitForSeconds(0.7f), SomeUtils.waitForSeconds(0.7f));
        // GetComponentsInChildrenWithoutSelf must skip the root object's own renderer.
        Assert.DoesNotContain(player.GetComponent<SpriteRenderer>(), player.GetComponentsInChildrenWithoutSelf<SpriteRenderer>());
        Assert.Equal(2.5, SomeUtils.getTimeSpanFromMilliseconds(2500).TotalSeconds);
        // Killing all three enemies while the player lives clears the round, starts every particle
        // system under ParticleCamera and unlocks both WIN and PERFECT_WIN.
        kill(enemy(1));
        kill(enemy(2));
        strike(player, enemy(3));
        Assert.True(enemy(3).isDead);
        StandIn.Run(2.1f);
        Assert.Equal(AppConst.GAMESTATE.CLEAR, GameManager.instance.gameState.Value);
        Assert.All(any<Camera>("ParticleCamera").GetComponentsInChildren<ParticleSystem>(true), p => Assert.True(p.gameObject.activeSelf && p.isPlaying));
        Assert.True(AM.isUnlocked(Achievement.Type.WIN) && AM.isUnlocked(Achievement.Type.PERFECT_WIN));
    }
}
