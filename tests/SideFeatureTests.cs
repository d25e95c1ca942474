/*
 * Checks the features around a match by driving the game through named UI taps in Do and through
 * direct manager calls. Each test starts with Boot. PlayTournamentMatch is the shared tournament
 * path: it enters from the main menu, forces the result by adding score, ends the match and
 * continues back. The festival test edits shared setting data and puts the old values back in a
 * finally block, so later tests see the original dates.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The features around the match: the tournament, ocean currents, share and rate, festivals.</summary>
public class SideFeatureTests : GameTest
{
    /// <summary>A tournament match from the main menu, ended with the player first or behind an AI.</summary>
    static void PlayTournamentMatch(bool win)
    {
        // The 3.5 second wait lets the match begin before any score is changed.
        Do("tap Btn_Tournament", "tap Btn_Start", "wait 3.5");
        if (win) Player.Instance.m_Data.AddScore(1000);
        else FirstAI().m_Data.AddScore(50);
        // The match is ended directly instead of played out, and the waits give the result screen
        // time to appear before Continue is tapped.
        GameManager.Instance.GameOver();
        Do("wait 0.5", "tap Btn_Continue", "wait 0.5");
    }

    [Fact]
    public void AWonTournamentMatchPassesARoundAndItsCrownPaysItsCoins()
    {
        Boot();
        Do("tap Btn_Tournament");
        var window = Window<UITournament>(EUIName.Tournament);
        // The countdown text must equal RemainSeconds passed through the hour formatter.
        Assert.Equal(TUtility.GetTimeLED_Hour((int)TournamentManager.Instance.RemainSeconds), window.Label_TimeCount.text);
        // Four crown rewards are shown, from the largest to the smallest.
        Assert.Equal(new[] { "+500", "+200", "+100", "+50" }, window.Label_CrownCoin.Select(l => l.text));
        Assert.True(window.Btn_Start.gameObject.activeSelf);
        Do("tap Btn_Close");
        Assert.NotNull(Window<UIMainMenu>(EUIName.MainMenu));

        PlayTournamentMatch(true);
        // One win takes Round from 0 to 1 and leaves the run open.
        Assert.Equal(1u, TournamentManager.Instance.Round);
        Assert.False(TournamentManager.Instance.IsOver);
        Do("tap Btn_Tournament");
        Assert.Equal(Color.white, Window<UITournament>(EUIName.Tournament).m_Item[0].Label_Round.color);
        // The award window opens on return, and it offers the last of the four crown amounts,
        // whose tick sits at index 3.
        var award = Window<UITournamentAward>(EUIName.TournamentAward);
        Assert.Equal("+50", award.Label_Coin.text);
        int coins = GameData.GetCoin();
        Do("tap Btn_Collect", "wait 1");
        // Collecting adds exactly the shown 50 coins, and the top bar of the tournament window
        // shows the new total.
        Assert.Equal(coins + 50, GameData.GetCoin());
        Assert.Equal((coins + 50).ToString(), Window<UITournament>(EUIName.Tournament).Root_Top.GetComponentInChildren<PlayerInfoItem>().Label_Coin.text);
        Assert.Null(Window<UITournamentAward>(EUIName.TournamentAward));
        Assert.True(Window<UITournament>(EUIName.Tournament).Go_Tick[3].activeSelf);
        Assert.Equal(1u, TournamentManager.Instance.AwardIndex);
    }

    [Fact]
    public void OnlyATournamentMatchCountsAndALossEndsTheRunWithNoPaidRetry()
    {
        Boot();
        // A match started from the plain menu must leave the tournament untouched.
        StartMatch();
        GameManager.Instance.GameOver();
        Do("wait 0.5", "tap Btn_Continue", "wait 0.5");
        Assert.Equal(0u, TournamentManager.Instance.Round);
        Assert.False(TournamentManager.Instance.IsOver);

        PlayTournamentMatch(false);
        // A loss closes the run but keeps Round at 0.
        Assert.True(TournamentManager.Instance.IsOver);
        Assert.Equal(0u, TournamentManager.Instance.Round);
        Do("tap Btn_Tournament");
        var window = Window<UITournament>(EUIName.Tournament);
        // When the run is over, a localized text replaces the countdown and Start is hidden.
        Assert.Equal(LocalizationSetting.Instance.GetString("2101"), window.Label_TimeCount.text);
        Assert.False(window.Btn_Start.gameObject.activeSelf);
        // Tapping the video button does not reopen the run, and RetryTimes stays 0.
        Do("tap Btn_Video");
        Assert.True(TournamentManager.Instance.IsOver);
        Assert.Equal(0u, TournamentManager.Instance.RetryTimes);
    }

    [Fact]
    public void ANewDayStartsANewTournamentRun()
    {
        Boot();
        // The saved state is written as JSON and read back by the next Boot. Because its timestamp
        // is a full day old, the stored Round and IsOver are dropped.
        GameData.SetTournament("{\"Timestamp\":" + (TUtility.TimestampNow - 86400) + ",\"Round\":3,\"RetryTimes\":1,\"AwardIndex\":2,\"IsOver\":true}");
        Boot();
        Assert.Equal(0u, TournamentManager.Instance.Round);
        Assert.False(TournamentManager.Instance.IsOver);

        // With the current timestamp, the saved Round and AwardIndex carry over.
        GameData.SetTournament("{\"Timestamp\":" + TUtility.TimestampNow + ",\"Round\":3,\"RetryTimes\":0,\"AwardIndex\":2,\"IsOver\":false}");
        Boot();
        Assert.Equal(3u, TournamentManager.Instance.Round);
        Assert.Equal(2u, TournamentManager.Instance.AwardIndex);
        var midnight = DateTime.Now.Date.AddDays(1);
        // RemainSeconds counts down to the next local midnight, so at 23:00 it is about 3600. The
        // range allows 5 seconds of drift before the read and 1 second after it.
        Assert.InRange(TournamentManager.Instance.RemainSeconds, (midnight - DateTime.Now).TotalSeconds - 5, (midnight - DateTime.Now).TotalSeconds + 1);
    }

    [Fact]
    public void OceanCurrentsAppearInAMatchAndSpeedUpThePlayerMovingWithThem()
    {
        Boot();
        StartMatch();
        // Removing the AI players leaves only the player in the match during the long wait.
        foreach (var ai in GameManager.Instance.Dic_Player.Values.Where(p => p.m_Type == PlayerType.AI).ToList())
            UnityEngine.Object.DestroyImmediate(ai.gameObject);
        Do("wait 10.5");
        Assert.Contains("ocean current", Do("scene"));
        var current = Engine.Roots().First(g => g.layer == 12);

        var master = Player.Instance;
        // The player is placed 150 units back along the current's right direction, so moving along
        // that direction carries the player through it.
        master.transform.position = current.transform.position + current.transform.right * -150;
        // The camera looks down -z, so a drag to screen right moves toward world -x.
        Do("drag " + (current.transform.right.x > 0 ? -300 : 300) + " 0");
        var start = master.transform.position;
        Do("wait 0.3");
        float baseSpeed = GameSetting.MoveSpeedMin;
        // At base speed the player would cover MoveSpeedMin × 0.3 in the wait. For example, with a
        // MoveSpeedMin of 10 the test needs more than 4.5 units.
        Assert.True((master.transform.position - start).magnitude > baseSpeed * 0.3f * 1.5f);
    }

    [Fact]
    public void ShareSavesTheImageOnceAndSharesTheMatchScoreAndRateOpensTheStore()
    {
        Boot();
        StartMatch();
        Player.Instance.m_Data.AddScore(42);
        // The total is read after the added score, because the share text must contain it.
        int score = Player.Instance.m_Data.ScoreTotal;
        GameManager.Instance.GameOver();
        Do("wait 0.5");
        var shared = Do("tap Btn_Share");
        Assert.Contains("[share] " + string.Format(LocalizationSetting.Instance.GetString("1005"), score), shared);
        var image = Path.Combine(DataDir, "_ShareIcon.png");
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(image).Take(4));
        // The file is back-dated here. If the year is unchanged after the second share, that share
        // did not write the image again.
        File.SetLastWriteTime(image, new DateTime(2000, 1, 1));
        Do("tap Btn_Share");
        Assert.Equal(2000, File.GetLastWriteTime(image).Year);
        Assert.Contains("[open url] market://details?id=com.example.fishgame", Do("tap Btn_Rate"));
    }

    [Fact]
    public void AFestivalIsOpenOnlyBetweenItsDatesAndClosedOnesClearTheirMissions()
    {
        Boot();
        var festival = FestivalSetting.Instance.m_Festival[0];
        // The festival entry is shared setting data, so its values are kept here for the finally
        // block.
        int month = festival.Month, day = festival.Day, days = festival.DurationDays;
        try
        {
            var today = DateTime.Now;
            festival.Month = today.Month;
            festival.Day = today.Day;
            // A festival that starts today and lasts one day must be open.
            festival.DurationDays = 1;
            Assert.True(new GameObject("Open").AddComponent<FestivalManager>().CheckFestivalOpen(EFestival.Halloween));
            var past = today.AddDays(-3);
            festival.Month = past.Month;
            festival.Day = past.Day;
            // A festival that started three days ago and lasted two days has already ended.
            festival.DurationDays = 2;
            Assert.False(new GameObject("Closed").AddComponent<FestivalManager>().CheckFestivalOpen(EFestival.Halloween));

            SkinManager.Instance.AddMissionValue(ESkinUnlockType.Mission_Halloween_EatBat, 2);
            Assert.Equal(2, SkinManager.Instance.GetMissionValue(ESkinUnlockType.Mission_Halloween_EatBat));
            // With the festival closed, its mission progress is cleared from 2 to 0.
            SkinManager.Instance.CheckFestivalMission();
            Assert.Equal(0, SkinManager.Instance.GetMissionValue(ESkinUnlockType.Mission_Halloween_EatBat));
        }
        finally
        {
            festival.Month = month;
            festival.Day = day;
            festival.DurationDays = days;
        }
    }
}
