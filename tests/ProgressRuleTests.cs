/*
 * Checks the rules behind coins and ranks, achievement counting and saving, skin list merging and
 * ad-skin unlocks, skin description layout, purchases, platform-gated restore and persistence
 * across a reload. Each test seeds ObscuredPrefs or a JSON save file under the persistent data
 * path before booting. It then drives the game and checks both the in-memory managers and what was
 * written back to prefs or JSON. splashLog captures console output while the Unity logger is
 * enabled, so a test can search the log text, and it restores both settings afterwards.
 */
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using AM = AchievementManager;
using CM = CurrencyManager;

public class ProgressRuleTests : ProgressBase
{
    [Fact]
    public void currency_doubleCoinsCarryOverAndGoalFormula()
    {
        // Rank 2 with 153 coins leaves the player two coins short of the rank 2 goal of 155 that
        // the first assertion reads back.
        ObscuredPrefs.SetInt("rankkk", 2);
        ObscuredPrefs.SetInt("gameCurrency", 153);
        bootAndPlay();
        // With doubleExp active each kill pays 2 coins. 153 becomes 155, which equals the goal but
        // does not raise the rank; the rank only rises once coins pass the goal.
        ItemActivator.toggleItem("doubleExp", true);
        kill(enemy(1));
        Assert.Equal((155, 2, 155), (CM.coin, CM.rank, CM.goal));
        kill(enemy(2));
        // The second kill reaches 157, so the rank rises to 3. Only the 2 coins above the old goal
        // of 155 carry over, and the new goal of 245 is also saved to prefs.
        Assert.Equal((2, 3, 245), (CM.coin, CM.rank, CM.goal));
        Assert.Equal((3, 245), (ObscuredPrefs.GetInt("rankkk", 0), ObscuredPrefs.GetInt("rankProgressGoal", 0)));
        Assert.True(AM.isUnlocked(12));
    }

    [Fact]
    public void achievements_unlockAtCountFreezeAndSkinUnlock()
    {
        boot();
        AM.progressAchievement(3, 99);
        // Resetting before unlock zeroes progress, so the second run of 99 steps still leaves
        // achievement 3 locked. One more default step then unlocks it at a count of 100.
        AM.resetProgress(3);
        AM.progressAchievement(3, 99);
        Assert.False(AM.isUnlocked(3));
        AM.progressAchievement(3);
        AM.progressAchievement(3, 5);
        // Once unlocked, progress stays at the count of 100: further steps and a reset change
        // neither memory nor achievements.json.
        AM.resetProgress(3);
        Assert.Equal(100, AM.achievements[3].progress);
        Assert.Equal(100, json("achievements.json", "achievementArray")[3].GetProperty("progress").GetInt32());
        // Unlocking achievement 3 adds no skin entry, while seven steps of achievement 5 map it to
        // skin_4 and mark that skin unlocked in memory and in skins.json.
        Assert.Empty(AM.unlockedAchievementIndex);
        AM.progressAchievement(5, 7, false);
        Assert.Equal((5, "skin_4"), AM.unlockedAchievementIndex.Select(p => (p.Key, p.Value)).Single());
        Assert.Equal("unlocked", SkinLoader.skinArray[4].type);
        Assert.Equal("unlocked", json("skins.json", "skins")[4].GetProperty("type").GetString());
    }

    [Fact]
    public void achievements_savedProgressMergedWhenDefinitionsGrow()
    {
        // A save with only three entries, the first already at its count, must keep that progress,
        // grow to the sixteen current definitions and be written back at full length.
        File.WriteAllText(data("achievements.json"), "{\"achievementArray\":[{\"count\":1,\"progress\":1},{\"count\":1},{\"count\":1}]}");
        boot();
        Assert.Equal((16, "Go beyond diamond"), (AM.achievements.Length, AM.achievements[15].description));
        Assert.True(AM.isUnlocked(0));
        Assert.Equal(16, json("achievements.json", "achievementArray").GetArrayLength());
    }

    [Fact]
    public void skinLoader_savedMergeAndNoAdSkinLeft()
    {
        // A one-entry skins.json keeps its saved first skin while the list grows to eight, the
        // last of which has type ads.
        File.WriteAllText(data("skins.json"), "{\"skins\":[{\"name\":\"Mine\",\"type\":\"unlocked\",\"spriteName\":\"skin_core\",\"moveSpeedMod\":1,\"rotationSpeedMod\":1}]}");
        boot();
        Assert.Equal(("Mine", 8, "ads"), (SkinLoader.skinArray[0].name, SkinLoader.skinArray.Length, SkinLoader.skinArray[7].type));
        // Two ad unlocks use up the ad skins; the test expects the two entries counted in
        // unlockedAchievementIndex below to come from these calls.
        SkinLoader.unlockAdSkin();
        SkinLoader.unlockAdSkin();
        var saved = File.ReadAllText(data("skins.json"));
        // Clearing the last toast makes sure the message checked below comes from the third call,
        // which must also leave skins.json unchanged.
        ToastPlugin.ToastHelper.lastToast = null;
        SkinLoader.unlockAdSkin();
        Assert.Equal("Sorry, you have unlocked all available skins", ToastPlugin.ToastHelper.lastToast);
        Assert.Equal((2, saved), (AM.unlockedAchievementIndex.Count, File.ReadAllText(data("skins.json"))));
        Assert.Equal(8, json("skins.json", "skins").GetArrayLength());
    }

    [Fact]
    public void skinDesc_textsAndPositionsPerCount()
    {
        boot();
        var desc = any<SkinDesc>("SkinDesc");
        Text one = any<Text>("DescOne"), two = any<Text>("DescTwo");
        Func<float, float, string> show = (move, rotation) => {
            desc.setDesc(new SkinLoader.SKIN { moveSpeedMod = move, rotationSpeedMod = rotation });
            return string.Join(",", desc.gameObject.activeSelf, one.gameObject.activeSelf, two.gameObject.activeSelf,
                one.GetComponent<RectTransform>().anchoredPosition.y, two.GetComponent<RectTransform>().anchoredPosition.y);
        };
        // With only a move bonus, line one shows at y 0 and the hidden line two sits at -30. With
        // only a rotation bonus, line one hides and the pair moves to 30 and 0; with both bonuses
        // they sit at 30 and -30.
        Assert.Equal("True,True,False,0,-30", show(1.1f, 1f));
        Assert.Equal("Move speed +10%", one.text);
        Assert.Equal("True,False,True,30,0", show(1f, 1.2f));
        Assert.Equal("Planet speed: +20%", two.text);
        Assert.Equal("True,True,True,30,-30", show(1.1f, 1.1f));
        // With no bonus the whole description hides, and the lines keep the positions from the
        // previous call.
        Assert.Equal("False,False,False,30,-30", show(1f, 1f));
    }

    [Fact]
    public void iap_unpaidUnlocksNothingPaidRemovesAds()
    {
        boot();
        // An unpaid receipt leaves ads on and the NoAds button visible. The paid one turns ads
        // off, stores no_ads and hides the button, so clicking it afterwards opens no booster
        // pack.
        buy("IAP", "restore-unpaid", false);
        Assert.Equal((false, false, true), (AdManager.isNoAds, noAds, active("NoAds")));
        buy("IAP", "restore-paid", true);
        Assert.Equal((true, true, false), (AdManager.isNoAds, noAds, active("NoAds")));
        click("NoAds");
        Assert.False(active("BoosterPack"));
    }

    [Fact]
    public void iap_restoreOnlyOnApplePlatforms()
    {
        // Restore is expected only on iPhone, so only the Android log carries the
        // unsupported-platform message.
        Assert.Contains("not a supported platform", splashLog(RuntimePlatform.Android));
        StandIn.Reset();
        Assert.DoesNotContain("not a supported platform", splashLog(RuntimePlatform.IPhonePlayer));
    }

    static string splashLog(RuntimePlatform platform)
    {
        // The platform is set before the Splash scene loads and runs, so the restore step reads
        // it.
        Application.platform = platform;
        Scenes.register();
        SceneManager.LoadScene("Splash");
        // Console output goes into a StringWriter while the Unity logger is on; the old writer is
        // put back so later output is not captured.
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        Debug.unityLogger.logEnabled = true;
        StandIn.Run(0.1f);
        Debug.unityLogger.logEnabled = false;
        Console.SetOut(stdout);
        return log.ToString();
    }

    [Fact]
    public void persistence_prefsAndJsonSurviveReload()
    {
        // The kill, the BGM toggle, the name and the skin choice are all made in one session and
        // then read after a reset and a fresh boot. After the two boots the test expects two days
        // played.
        bootAndPlay();
        kill(enemy(1), player);
        click("BGMButton");
        player.setName("Zed");
        // Three NextSkin clicks from skin 0 reach skin 3, which the kill's achievement 7 has just
        // unlocked, and BackToStart saves that choice.
        for (int i = 0; i < 3; i++) click("NextSkin");
        click("BackToStart");
        StandIn.Reset();
        boot();
        Assert.Equal((1, 2, true), (CM.coin, PlayerPrefs.GetInt("totalDaysPlayed"), bgm.mute));
        Assert.True(AM.isUnlocked(7));
        Assert.Equal("unlocked", SkinLoader.skinArray[3].type);
        Assert.Equal(("Zed", "skin_3"), (player.getName(), player.GetComponent<SpriteRenderer>().sprite.name));
    }
}
