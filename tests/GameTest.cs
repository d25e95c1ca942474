using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the game through the host's own boot code in a fresh save folder, and fails
/// if the game threw inside a frame.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "fishgame-tests", Guid.NewGuid().ToString("N"));

    protected void Boot(SystemLanguage language = SystemLanguage.English) { GameHost.Boot(DataDir, language); }

    /// <summary>Runs host commands; returns what they and the platform stand-ins print.</summary>
    protected static string Do(params string[] commands)
    {
        var old = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try
        {
            foreach (var command in commands) sw.Write(GameHost.Execute(command));
        }
        finally
        {
            Console.SetOut(old);
        }
        return sw.ToString();
    }

    protected static T Window<T>(EUIName name) where T : UIWindowBase { return UIManager.Instance.GetOpenWindow<T>(name); }

    /// <summary>Play from the main menu, through the 3-2-1 countdown.</summary>
    protected static void StartMatch()
    {
        Do("tap Btn_Play", "wait 3.5");
        Assert.False(GameManager.Instance.IsGameOver);
    }

    protected static Player Shark(PlayerData data) { return GameManager.Instance.Dic_Player[data]; }

    protected static Player FirstAI() { return GameManager.Instance.Dic_Player.Values.First(p => p.m_Type == PlayerType.AI); }

    /// <summary>The root of a food tier (0 is the smallest), open or closed.</summary>
    protected static GameObject Tier(int tier) { return Engine.Roots().First(g => g.name == "Food " + (tier + 1)); }

    /// <summary>A live food fish of the tier.</summary>
    protected static FishUnit Food(int tier) { return Tier(tier).GetComponentInChildren<FishUnit>(true); }

    /// <summary>Grows a shark to the given growth level.</summary>
    protected static void Grow(Player player, int level)
    {
        while (player.m_Data.FishLv < level) player.m_Data.AddScore(ExpConfig.Instance.EatLv[player.m_Data.FishLv].NeedScore);
    }

    public virtual void Dispose()
    {
        var errors = Engine.Exceptions.ToList();
        Engine.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        Assert.Empty(errors);
    }
}
