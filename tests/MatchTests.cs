/*
 * Checks the start-up, a whole match and its game-over screen, all driven through the test host.
 * Each test boots the game and feeds scripted commands to Do, such as taps, drags, typing and
 * waits. It then reads back UI windows, GameData and the GameManager singleton. A second Boot
 * inside one test is expected to keep what GameData saved in the first. Timed checks either wait a
 * fixed span or step Engine.Frame until GameManager.GameTime drops below a mark.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start, a match and the game over, run from the host.</summary>
public class MatchTests : GameTest
{
    [Fact]
    public void StartShowsTheMenuWithSavedProgressAndTheSkinInUse()
    {
        // The first boot starts in build index 0 with the preloading window open; two seconds
        // later the test expects build index 1 with that window gone, one login day and the A/B
        // version string "1024".
        GameHost.Boot(DataDir, SystemLanguage.English, Engine.FrameTime);
        Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Window<UIPreloading>(EUIName.Preloading));
        Do("wait 2");
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Null(Window<UIPreloading>(EUIName.Preloading));
        Assert.Equal(1, GameData.GetLoginDays());
        Assert.Equal("1024", GameData.Version_ABTest);
        var app = GameObject.Find("Application");
        Assert.NotNull(app.GetComponent<SkinManager>());
        Assert.NotNull(app.GetComponent<AdsManager>());
        // Passing false as the third argument replaces the coin total instead of adding to it, so
        // the menu must show exactly 120.
        GameData.SetCoin(120, null, false);
        GameData.SetPlayerLv(2);
        GameData.SetPlayerExp(30);
        GameData.SetPlayerName("Finn");
        GameData.SetSkinUse("mako");

        // Rebooting in ChineseSimplified checks two things: the setting stores plain Chinese, and
        // a second start on the same day leaves the login count at 1.
        Boot(SystemLanguage.ChineseSimplified);
        Assert.Equal(SystemLanguage.Chinese, TORVILOR.SettingReader.ScriptableObject.Language);
        Assert.Equal(1, GameData.GetLoginDays());
        var show = Do("show");
        Assert.Contains("== MainMenu", show);
        Assert.Contains("Label_Coin: 120", show);
        // The label pairs the saved exp (30) with the cap for the saved level (2), shown as
        // "30/200".
        Assert.Contains("Label_Exp: 30/200", show);
        Assert.Contains("[Input_Name] \"Finn\"", show);
        Assert.Contains("skin on show: Mako(Clone)", Do("scene"));
    }

    [Fact]
    public void AMatchRunsItsTimeAndEndsInTheGameOverThenContinueBringsBackTheMenu()
    {
        // Exp starts at 95 so that the match reward is large enough to trigger the level-up window
        // checked later.
        Boot();
        GameData.SetPlayerExp(95);
        Do("tap Btn_Play", "wait 0.5");
        var hud = Window<UIGamePlay>(EUIName.GamePlay);
        Assert.Equal("3", hud.Text_CountDown.text);
        Do("wait 1");
        Assert.Equal("2", hud.Text_CountDown.text);
        // During the 3-2-1 countdown IsGameOver is still true; only about two seconds later is the
        // match running.
        Assert.True(GameManager.Instance.IsGameOver);
        Do("wait 2");
        var gm = GameManager.Instance;
        Assert.False(gm.IsGameOver);
        Assert.Equal(10, gm.Dic_Player.Count);
        // All 10 players must spawn at distinct positions, and every AI must have its behaviour
        // tree enabled.
        Assert.Equal(10, gm.Dic_Player.Values.Select(p => p.transform.position).Distinct().Count());
        Assert.True(gm.Dic_Player.Values.Where(p => p.m_Type == PlayerType.AI).All(p => p.GetComponent<NodeCanvas.BehaviourTrees.BehaviourTreeOwner>().enabled));

        // A drag to the right of the screen steers the shark to screen right, which is world -x
        // for the camera that looks down -z.
        var master = Player.Instance;
        // The huge score puts the master at the top, which the ranking label check further down
        // relies on.
        Grow(master, 4);
        master.m_Data.AddScore(100000);
        var x = master.transform.position.x;
        Do("drag 300 0", "wait 1");
        Assert.True(master.transform.position.x < x - 100);
        Do("release");

        while (gm.GameTime > 29) Engine.Frame();
        Do("wait 0.5");
        Assert.Equal(LocalizationSetting.Instance.GetString("2005"), hud.Text_CountDown.text);
        while (gm.GameTime > 4.5f) Engine.Frame();
        Do("wait 1");
        // Reaching 4.5 s and then waiting 1 s leaves about 3.5 s; the HUD shows "4" and "00:04",
        // so the remaining time is rounded up.
        Assert.Equal("4", hud.Text_CountDown.text);
        Assert.True(hud.Root_CountDown.activeSelf);
        Assert.Equal("00:04", hud.Text_Time.text);
        Assert.Equal(gm.MasterData.name, hud.m_Ranking[0].Label_Name.text);

        Do("wait 4");
        var over = Window<UIGameOver>(EUIName.GameOver);
        Assert.NotNull(over);
        Assert.Equal(LocalizationSetting.Instance.GetString("2015"), over.Label_Rank.text);
        var rows = over.m_ScrollRect.content.GetComponentsInChildren<GameOverRankingItem>();
        // The fourth rank reads "4 th", with a space, unlike the first three.
        Assert.Equal(new[] { "1st", "2nd", "3rd", "4 th" }, rows.Take(4).Select(r => r.Label_Rank.text));
        // Coins start at 0 in this boot, so after the match they equal exactly the first-place
        // reward.
        Assert.Equal(ExpConfig.Instance.Ranking[0].Coin, GameData.GetCoin());
        Assert.Equal(gm.MasterData.ScoreTotal, GameData.GetScoreBest());
        Assert.Equal(gm.MasterData.ScoreTotal, gm.GameScore);
        Assert.Equal(1, GameData.GetPlayerLv());
        // The expected exp is the starting 95 plus the first-place reward, minus 100. The level is
        // still read as 1 at this point, and the level-up window opens only after a further 2.5 s.
        Assert.Equal(95 + ExpConfig.Instance.Ranking[0].Exp - 100, GameData.GetPlayerExp());
        Do("wait 2.5");
        Assert.NotNull(Window<UILevelUp>(EUIName.LevelUp));

        Do("tap Btn_Close", "tap Btn_Continue", "wait 0.5");
        Assert.NotNull(Window<UIMainMenu>(EUIName.MainMenu));
        Assert.Null(Window<UIGameOver>(EUIName.GameOver));
        // Continue must rebuild the match objects: a different GameManager instance, and no live
        // Player.
        Assert.NotSame(gm, GameManager.Instance);
        Assert.True(Player.Instance == null);

        // A level chosen for the scene load is the one the scene starts with.
        GameManager.SetConfigToLoadScene(LevelSetting.Instance.Survive[0]);
        Do("wait 0.5");
        var chosen = GameManager.m_Config;
        // The static config is set back to the first Ranking level after it has been read, so this
        // Survive choice does not carry over.
        GameManager.m_Config = LevelSetting.Instance.Ranking[0];
        Assert.Same(LevelSetting.Instance.Survive[0], chosen);
    }

    [Fact]
    public void AMasterMissingFromTheRankingIsRankedLastOnTheGameOver()
    {
        Boot();
        StartMatch();
        var gm = GameManager.Instance;
        // With the master taken out of the ranking list, the game-over screen ranks it last of the
        // 10 players, as "10 th".
        gm.List_PlayerRanking.Remove(gm.MasterData);
        gm.GameOver();
        Do("wait 0.5");
        Assert.Equal("10 th", Window<UIGameOver>(EUIName.GameOver).Label_Rank.text);
    }

    [Fact]
    public void EatingFoodScoresOnceShowsAPopUpAndGrowsTheShark()
    {
        Boot();
        StartMatch();
        var master = Player.Instance;
        // The score is set one point short of the first eat-level threshold, so a single fish
        // pushes the shark up to FishLv 1.
        master.transform.position = new Vector3(0, -5000, 0);
        master.m_Data.AddScore(ExpConfig.Instance.EatLv[0].NeedScore - 1);
        var fish = Food(0);
        var score = master.m_Data.ScoreTotal;
        var mouth = master.GetComponentInChildren<Animator>();
        // A fish 45 units above the shark opens the mouth (animator "motion" 1) before it is
        // eaten; once the fish is gone, "motion" goes back to 0.
        fish.transform.position = master.transform.position + Vector3.up * 45;
        Do("wait 0.05");
        Assert.Equal(1, mouth.GetInteger("motion"));
        fish.transform.position = master.EatPosition;
        Do("wait 0.1");
        Assert.True(fish == null);
        Assert.Equal(0, mouth.GetInteger("motion"));
        // fish == null uses Unity's destroyed-object check, but the managed object still exists,
        // so EatScore can still be read here.
        Assert.Equal(score + fish.EatScore, master.m_Data.ScoreTotal);
        Assert.Equal(1, master.m_Data.FishLv);
        Assert.Equal(ExpConfig.Instance.EatLv[1].Scale, master.transform.localScale.x, 3);
        var popups = Window<UIGamePlay>(EUIName.GamePlay).Root_ScoreAdd.GetComponentsInChildren<Text>().Select(t => t.text).ToList();
        Assert.Equal(new[] { "+" + fish.EatScore + LocalizationSetting.Instance.GetString("2010"), LocalizationSetting.Instance.GetString("2009") }, popups);
    }

    [Fact]
    public void ASharkSteeredIntoTheFloorAndASideStopsThereAndSlidesAlongInTheSea()
    {
        Boot();
        StartMatch();
        // ToList takes a snapshot of the AI players before any of them is destroyed.
        foreach (var ai in GameManager.Instance.Dic_Player.Values.Where(p => p != Player.Instance).ToList())
            Object.DestroyImmediate(ai.gameObject);
        var master = Player.Instance;
        master.transform.position = new Vector3(1700, -1300, 0);
        Do("drag 0 -100", "wait 3");
        var floor = master.transform.position;
        // A drag straight down for 3 s from y -1300 ends on the floor between -1500 and -1450, and
        // x stays at 1700.
        Assert.InRange(floor.y, -1500f, -1450f);
        Assert.Equal(1700, floor.x, 0);
        // Down and to the right: along the floor, into the right side.
        Do("drag -100 -100", "wait 5");
        Assert.InRange(master.transform.position.x, 1950f, 2000f);
        // Per the steering rule above, a left-and-down drag moves toward world +x; the shark
        // slides along the floor until it stops at the side, between 1950 and 2000.
        Assert.Equal(floor.y, master.transform.position.y, 0);
    }

    [Fact]
    public void EatingASmallerSharkCountsAKillAndNamesIt()
    {
        Boot();
        StartMatch();
        var master = Player.Instance;
        Grow(master, 2);
        var ai = FirstAI();
        ai.transform.position = master.EatPosition;
        Do("wait 0.1");
        Assert.True(ai == null);
        // The eaten AI keeps its key in Dic_Player, but the value now reads as destroyed.
        Assert.True(GameManager.Instance.Dic_Player[ai.m_Data] == null);
        Assert.Equal(1, GameManager.Instance.KillNum);
        var hud = Window<UIGamePlay>(EUIName.GamePlay);
        Assert.Equal(ai.m_Data.name, hud.Label_KillInfo.text);
        Assert.Equal("1", hud.Text_KillNum.text);
    }

    [Fact]
    public void BeingEatenEndsTheMatchAndNamesTheKillerInChinese()
    {
        Boot(SystemLanguage.Chinese);
        StartMatch();
        var ai = FirstAI();
        Grow(ai, 2);
        Player.Instance.transform.position = ai.EatPosition;
        Do("wait 0.5");
        Assert.True(Player.Instance == null);
        Assert.Same(ai.m_Data, GameManager.Instance.KillMasterData);
        var over = Window<UIGameOver>(EUIName.GameOver);
        Assert.True(over.Root_Dead.activeSelf);
        Assert.Equal(ai.m_Data.name, over.Label_Killer.text);
        // In Chinese the last place of 10 is written in the localized form, and the coin reward is
        // the tenth ranking entry, Ranking[9].
        Assert.Equal("第10名", over.Label_Rank.text);
        Assert.Equal(ExpConfig.Instance.Ranking[9].Coin, GameData.GetCoin());
    }
}
