/*
 * Loads the game's settings singletons and prefabs from Resources and checks that they agree with
 * one another and with what the game code reads: food tiers against growth levels, skins,
 * localized texts, tournament crowns, the player prefab and every UI window. No match is booted,
 * so each test reads data only.
 */
using System.Linq;
using NodeCanvas.BehaviourTrees;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's data in src/Resources, read through the game's own getters.</summary>
public class DataTests : GameTest
{
    [Fact]
    public void FoodTiersAreSmallerThanTheSharksThatOpenThemAndRewardsCoverEveryRank()
    {
        var exp = ExpConfig.Instance;
        var level = LevelSetting.Instance.Ranking[0];
        Assert.Equal(exp.SizeLv.Length, exp.EatLv.Length);
        for (int i = 0; i < exp.EatLv.Length; i++)
        {
            // Each food tier must be smaller than the shark at the eat level of the same index.
            Assert.True(exp.SizeLv[i].Size < exp.EatLv[i].SizeData.Size);
            // TotalScore is cumulative. For example, NeedScore values of 10 and 20 give totals of
            // 0, 10 and 30.
            Assert.Equal(i == 0 ? 0 : exp.EatLv[i - 1].TotalScore + exp.EatLv[i - 1].NeedScore, exp.EatLv[i].TotalScore);
            foreach (GameObject prefab in exp.SizeLv[i].Prefabs)
                Assert.All(prefab.GetComponentsInChildren<FishUnit>(true), f =>
                {
                    Assert.Same(exp.SizeLv[i], f.m_Data);
                    // Layer 9 is the bit of mask 512 that the AI food searches use.
                    Assert.Equal(9, f.gameObject.layer);
                    Assert.NotNull(f.m_Renderer);
                });
        }
        // Enough rank rewards in both modes for a full match of the first ranking level.
        Assert.True(exp.Ranking.Length >= level.MaxPlayerNum && exp.Survive.Length >= level.MaxPlayerNum);
        Assert.Equal(EGameType.Ranking, level.GameType);
        Assert.True(level.GameTime > 30);
        Assert.Same(level.Map, MapSetting.Instance.GetConfigBySceneName("Game"));
        Assert.Equal(EGameType.Survive, LevelSetting.Instance.Survive[0].GameType);
    }

    [Fact]
    public void SkinsAreIndexedByPlaceAndEachModelCarriesABodyAndAMouth()
    {
        var skins = SkinSetting.Instance;
        Assert.Equal(ESkinShopType.Free, skins.DefaultSkin.ShopType);
        // Index must equal array position, 0 to n-1 in order, so a skin's Index can be used to
        // look it up in the array.
        Assert.Equal(Enumerable.Range(0, skins.Skins.Length), skins.Skins.Select(s => s.Index));
        foreach (var type in new[] { ESkinShopType.Free, ESkinShopType.Coin, ESkinShopType.Mission, ESkinShopType.VIP })
            Assert.Contains(skins.Skins, s => s.ShopType == type);
        Assert.All(skins.Skins, s =>
        {
            Assert.NotNull(s.Prefab.GetComponent<Renderer>());
            Assert.NotNull(s.Prefab.GetComponent<Animator>());
            // One sphere collider is tagged Body and one sits on the EatCollider layer.
            Assert.Contains(s.Prefab.GetComponentsInChildren<SphereCollider>(), c => c.CompareTag("Body"));
            Assert.Contains(s.Prefab.GetComponentsInChildren<SphereCollider>(), c => c.gameObject.layer == LayerMask.NameToLayer("EatCollider"));
        });
    }

    [Fact]
    public void NamesAndEveryTextTheCodeAsksForComeInBothLanguages()
    {
        int players = LevelSetting.Instance.Ranking[0].MaxPlayerNum;
        foreach (var language in new[] { SystemLanguage.English, SystemLanguage.Chinese })
            Assert.True(NameConfig.Instance.m_CountryNames.First(n => n.Language == language).Name.Distinct().Count() >= players);

        // Fixed keys, plus each mission skin's unlock type written as its integer.
        var keys = new[] { "1005", "1016", "2004", "2005", "2009", "2010", "2011", "2015", "2062", "2063", "2087", "2101", "2108" }
            .Concat(SkinSetting.Instance.Skins.Where(s => s.ShopType == ESkinShopType.Mission).Select(s => ((int)s.UnlockType).ToString()));
        foreach (var key in keys)
        {
            // GetString maps the key to text, and GetConfig finds the entry for that text, which
            // must have both English and Chinese.
            var config = LocalizationSetting.Instance.GetConfig(LocalizationSetting.Instance.GetString(key));
            Assert.NotNull(config);
            Assert.False(string.IsNullOrEmpty(config.English) || string.IsNullOrEmpty(config.Chinese));
        }
        Assert.All(new[] { "notify:nextday", "notify:thirdday", "notify:fourthday" }, k => Assert.NotEmpty(MessageTemplate.Tem(k).Text.Chinese));
        Assert.NotEmpty(StoreTemplate.Tem("noads").IapId);
    }

    [Fact]
    public void TournamentCrownsAreEarnedByRoundsWithinARun()
    {
        var crowns = AwardSetting.Instance.Tournament;
        // Weights must already be in ascending order.
        Assert.Equal(crowns.Select(c => c.Weight).OrderBy(w => w), crowns.Select(c => c.Weight));
        // The highest weight must not exceed MAX_ROUND, so every crown is reachable within a run.
        Assert.True(crowns.Last().Weight <= TournamentManager.MAX_ROUND);
        Assert.All(crowns, c => Assert.True(c.Value > 0 && c.Icon != null));
    }

    [Fact]
    public void ThePlayerPrefabCarriesItsBodyDetectorAndTheAITree()
    {
        var player = Resources.Load<Player>("Player/Player");
        Assert.Equal(LayerMask.NameToLayer("Player"), player.gameObject.layer);
        Assert.True(player.CompareTag("Player"));
        Assert.Equal(RigidbodyConstraints.FreezePositionZ, player.GetComponent<Rigidbody>().constraints);
        var detect = player.GetComponentInChildren<PlayerDetect>(true);
        Assert.Same(player, detect.m_Player);
        Assert.True(detect.GetComponent<SphereCollider>().isTrigger && detect.GetComponent<Rigidbody>().isKinematic);
        var tree = player.GetComponent<BehaviourTreeOwner>();
        Assert.False(tree.enabled);
        Assert.IsType<Selector>(tree.graph.primeNode);
        Assert.NotNull(tree.blackboard.GetVariable<GameObject>("TargetPlayer"));
        Assert.NotNull(tree.blackboard.GetVariable<float>("FleeDistance"));
    }

    [Fact]
    public void EveryWindowHasItsPrefabAndEveryButtonCallsSomething()
    {
        foreach (EUIName name in System.Enum.GetValues(typeof(EUIName)))
        {
            var window = Resources.Load<UIWindowBase>("UI/" + name);
            Assert.NotNull(window);
            // The failure message names the window and the button with no persistent listener.
            Assert.All(window.GetComponentsInChildren<Button>(true), b => Assert.True(b.onClick.GetPersistentEventCount() > 0, name + "/" + b.name));
        }
        var menu = Resources.Load<UIMainMenu>("UI/MainMenu");
        Assert.True(menu.Btn_Tournament.gameObject.activeSelf);
        Assert.NotNull(menu.Btn_Tournament.GetComponent<Animation>());
        // Exactly one persistent listener, so a name edit is handled once.
        Assert.Equal(1, menu.Input_Name.onEndEdit.GetPersistentEventCount());
        Assert.NotNull(Resources.Load<UIManager>("UI/UIRoot").m_EventTrigger);
    }
}
