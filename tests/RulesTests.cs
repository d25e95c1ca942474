/*
 * Checks rules that need little or no running scene: a protobuf round trip of ranking messages,
 * config look-ups with clamped indices and weighted draws, name and skin draws without repeats,
 * time formats and Unix timestamps, and how GameData and PlayerData carry progress. Only some
 * tests boot the game; the rest call the config singletons and helpers directly. Expected values
 * are computed from the same config assets the code reads, so the checks hold if the numbers in
 * those assets change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoMessage.Ranking;
using UnityEngine;
using Xunit;

/// <summary>The ranking messages, the config look-ups, and the time and progress rules.</summary>
public class RulesTests : GameTest
{
    [Fact]
    public void RankingMessagesRoundTripThroughPBufferAndBadBytesGiveTheDefault()
    {
        var info = new RankInfo
        {
            personalRank = new PersonalRank { self = new PersonScore { key = new Key { idfa = "abc" }, nick = "Finn", level = 3 }, selfPlacing = 7 },
            countryRank = new CountryRank(),
        };
        info.countryRank.countries.Add(new CountryScore { countryCode = "JP", score = 900 });
        var back = PBuffer.DeSerialize<RankInfo>(PBuffer.Serialize(info));
        Assert.Equal("Finn", back.personalRank.self.nick);
        Assert.Equal(3, back.personalRank.self.level);
        Assert.Equal(7, back.personalRank.selfPlacing);
        // countryCode was never set, so its Specified flag stays false after the round trip.
        Assert.False(back.personalRank.self.countryCodeSpecified);
        Assert.Equal(900, back.countryRank.countries.Single().score);
        // Malformed input is expected to give null rather than throw.
        Assert.Null(PBuffer.DeSerialize<RankInfo>(new byte[] { 0x0A, 0xFF, 0xFF }));
    }

    [Fact]
    public void LevelMapCountryAndAIGroupLookUpsFallBackAsDocumented()
    {
        var levels = LevelSetting.Instance;
        // An index past the end clamps to the last level, here 99 on the Ranking list.
        Assert.Same(levels.Ranking[levels.Ranking.Length - 1], levels.GetLevelConfigByIndex(EGameType.Ranking, 99));
        Assert.Same(levels.Survive[0], levels.GetLevelConfigByIndex(EGameType.Survive, 0));
        Assert.Same(levels.Survive[0], levels.GetConfigByMap(EGameType.Survive, levels.Survive[0].Map));
        // A map that is in no level gives null, and so does an unknown scene name.
        Assert.Null(levels.GetConfigByMap(EGameType.Ranking, ScriptableObject.CreateInstance<MapConfig>()));
        Assert.Equal(0, levels.GetConfigIndex(levels.Survive[0]));
        Assert.Null(MapSetting.Instance.GetConfigBySceneName("Nowhere"));
        Assert.NotNull(CountrySetting.Instance.GetCountryIcon(ECountry.Japan));

        var lvAI = levels.Ranking[0].LvAIConfigAsset[0];
        // The AI group index is clamped at both ends: -3 gives group 0, and 1000 gives the same
        // group as 99, the last one.
        Assert.Same(lvAI.GetConfigGroup(0), lvAI.GetConfigGroup(-3));
        Assert.Same(lvAI.GetConfigGroup(99), lvAI.GetConfigGroup(1000));
        Assert.Equal(ExpConfig.Instance.LvDatas.Last(), ExpConfig.Instance.GetLvData(99));

        var group = lvAI.GetConfigGroup(0);
        var counts = new Dictionary<AIConfig, int>();
        for (int i = 0; i < 4000; i++)
        {
            var c = group.GetConfig();
            counts[c] = counts.TryGetValue(c, out var n) ? n + 1 : 1;
        }
        int total = group.Configs.Sum(w => w.Weight);
        // Each config's share of the 4000 draws must fall within 200 of 4000 * weight / total;
        // with weights 1 and 3, for example, that is 1000 ± 200 and 3000 ± 200.
        Assert.All(group.Configs, w => Assert.InRange(counts.TryGetValue(w.Config, out var n) ? n : 0, 4000 * w.Weight / total - 200, 4000 * w.Weight / total + 200));
    }

    [Fact]
    public void NamesAndSkinsAreDrawnWithoutRepeats()
    {
        Boot();
        NameConfig.Instance.ResetName(10);
        var names = Enumerable.Range(0, 9).Select(_ => NameConfig.Instance.GetRandomName()).ToList();
        Assert.Equal(9, names.Distinct().Count());
        // More players than names: the pool runs out instead of looping for ever.
        var reset = new System.Threading.Thread(() => NameConfig.Instance.ResetName(100)) { IsBackground = true };
        reset.Start();
        Assert.True(reset.Join(5000));
        Assert.Equal(40, Enumerable.Range(0, 40).Select(_ => NameConfig.Instance.GetRandomName()).Distinct().Count());

        GameData.SetSkinUse("tiger");
        SkinSetting.Instance.ResetSkin();
        // With "tiger" in use, four random skins are all different and none of them is tiger.
        var drawn = Enumerable.Range(0, 4).Select(_ => SkinSetting.Instance.GetRandomSkin().Key).ToList();
        Assert.Equal(4, drawn.Distinct().Count());
        Assert.DoesNotContain("tiger", drawn);
        Assert.Contains(SkinSetting.Instance.GetRamdonNoOwnSkin().Key, new[] { "tiger", "hammerhead" });
        // Passing a list that holds tiger rules tiger out, which leaves "hammerhead".
        Assert.Equal("hammerhead", SkinSetting.Instance.GetRamdonNoOwnSkin(new List<SkinConfig> { SkinSetting.Instance.GetSkinData("tiger") }).Key);
    }

    [Fact]
    public void TimeFormatsAndUnixTimestamps()
    {
        Assert.Equal("01:30", TUtility.GetTimeLED_Min(90));
        // Minutes are not folded into hours: 3700 s is 61 min 40 s.
        Assert.Equal("61:40", TUtility.GetTimeLED_Min(3700));
        Assert.Equal("01:10:30", TUtility.GetTimeLED_Hour(4230));
        // 184000 s is 2 days (172800 s) plus 11200 s, which is 03:06:40. DayToHour shows only the
        // days, and a negative time shows as zeros.
        Assert.Equal("2" + LocalizationSetting.Instance.GetString("2087") + " 03:06:40", TUtility.GetTimeLED_Day(184000));
        Assert.Equal("2" + LocalizationSetting.Instance.GetString("2087"), TUtility.GetTimeLED_DayToHour(184000));
        Assert.Equal("00:00:00", TUtility.GetTimeLED_DayToHour(-5));
        Assert.False(TUtility.IsIphoneXSeries());
        var day = new DateTime(2026, 12, 13, 18, 0, 0);
        Assert.Equal(day, MagicTavernHelper.ConvertFromUnixTimestamp(MagicTavernHelper.ConvertToUnixTimestamp(day)));
        // 86400 is one day of seconds after the Unix epoch.
        Assert.Equal(86400, MagicTavernHelper.ConvertToUnixTimestamp(new DateTime(1970, 1, 2)));
        Assert.InRange(TUtility.TimestampNow - MagicTavernHelper.ConvertToUnixTimestamp(DateTime.Now), -1, 1);
    }

    [Fact]
    public void ProgressCarriesOverLevelsCoinsAddOrReplaceAndOnlyABetterScoreIsKept()
    {
        Boot();
        GameData.SetPlayerExp(50);
        // 50 + 230 = 280 exp ends at level 2 with 30 left, so 250 went into levelling up.
        GameData.AddPlayerExp(230, Vector3.zero);
        Assert.Equal(2, GameData.GetPlayerLv());
        Assert.Equal(30, GameData.GetPlayerExp());
        GameData.SetPlayerLv(ExpConfig.Instance.LvDatas.Length);
        GameData.AddPlayerExp(100000, Vector3.zero);
        // At the top level, extra exp never raises the level past LvDatas.Length.
        Assert.Equal(ExpConfig.Instance.LvDatas.Length, GameData.GetPlayerLv());

        int? seen = null;
        GameData.OnCoinUpdate += (total, pos) => seen = total;
        GameData.SetCoin(30);
        GameData.SetCoin(-50);
        // With the default arguments SetCoin adds: 30 and then -50 give -20. Passing false
        // replaces the total with 7, and OnCoinUpdate still reports it.
        Assert.Equal(-20, GameData.GetCoin());
        GameData.SetCoin(7, null, false);
        Assert.Equal(7, seen);

        Assert.True(GameData.SetScoreBest(40));
        // Only a strictly better score is saved; an equal 40 returns false.
        Assert.False(GameData.SetScoreBest(40));
        Assert.Equal(40, GameData.GetScoreBest());

        GameData.SetLogin();
        Assert.Equal(1, GameData.GetLoginDays());
        Assert.True(GameData.GetGDPR_ADS() && GameData.GetGDPR_Analytics() && !GameData.GetGDPR_EUUser() && !GameData.GetGDPR_Verify());
        GameData.SetTestModeABType(GameData.GameModeType.B);
        // Test mode B gives the A/B version "1022". After a user A/B flag is set, InitABType is
        // expected to give Mode_Default.
        Assert.Equal("1022", GameData.Version_ABTest);
        GameData.SetUserABTest(true);
        GameData.InitABType();
        Assert.Equal(GameData.GameModeType.Mode_Default, GameData.ABGameType);
    }

    [Fact]
    public void ASharkLevelsThroughSeveralLevelsOnOneMealAndStopsAtTheTop()
    {
        var exp = ExpConfig.Instance;
        var data = new PlayerData();
        Assert.Equal(0f, data.LvPercent);
        Assert.False(data.AddScore(exp.EatLv[0].NeedScore - 1));
        // The two adds total EatLv[0].NeedScore + EatLv[1].NeedScore + 1. That passes two
        // thresholds in one call: FishLv 2, ScoreTotal = EatLv[2].TotalScore + 1, and progress 1 /
        // EatLv[2].NeedScore.
        Assert.True(data.AddScore(exp.EatLv[1].NeedScore + 2));
        Assert.Equal(2, data.FishLv);
        Assert.Equal(exp.EatLv[2].TotalScore + 1, data.ScoreTotal);
        Assert.Equal(1f / exp.EatLv[2].NeedScore, data.LvProgress, 4);
        Assert.Equal(exp.EatLv[2].SizeData.Size, data.Size);
        data.AddScore(100000);
        Assert.Equal(exp.EatLv.Length - 1, data.FishLv);
        // Past the last eat level, FishLv stops at the last index, and both progress values stay
        // at 1.
        Assert.Equal(1f, data.LvPercent);
        Assert.Equal(1f, data.LvProgress);
    }
}
