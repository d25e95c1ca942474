/// <summary>
/// 玩家类型
/// </summary>
public enum PlayerType
{
    Master,
    AI
}

/// <summary>
/// Each window's prefab is loaded from Resources "UI/" + the member's name.
/// </summary>
public enum EUIName
{
    Preloading,
    MainMenu,
    GamePlay,
    GameOver,
    Shop,
    Tournament,
    TournamentAward,
    GDPR,
    GDPRTips,
    MessageBox,
    LevelUp
}

/// <summary>
/// 发布平台
/// </summary>
public enum PlatformVersion
{
    International,
    ChineseAudit,
    ChineseAndroid,
    Official
}

/// <summary>
/// 游戏模式. The EGT_ names are the HUD's names for the same modes.
/// </summary>
public enum EGameType
{
    Ranking,
    Survive,
    EGT_Eat_10_Second,
    EGT_Ranking = Ranking
}

/// <summary>
/// 场景类型
/// </summary>
public enum ESceneType
{
    Sea
}

/// <summary>
/// 皮肤商店分类
/// </summary>
public enum ESkinShopType
{
    Free,
    Award,
    Festival,
    Country,
    VIP,
    Video,
    Coin,
    Mission
}

/// <summary>
/// 皮肤解锁方式. A mission's number is also the localisation key of its description.
/// </summary>
public enum ESkinUnlockType
{
    None = 0,
    Mission_Video_WatchNum = 3001,
    Mission_LoginTomorrow,
    Mission_LoginDays,
    Mission_BestScore,
    Mission_RankFirstTimes,
    Mission_PlayGamesNum,
    Mission_EatObjectNum,
    Mission_KillNum,
    Mission_PlayerLevel,
    Mission_Rank5thTimes,
    Mission_Rank3rdTimes,
    Mission_EatHumanNum,
    Mission_EatCarNum,
    Mission_EatBuildingNum,
    Mission_Halloween_EatPumpkin,
    Mission_Halloween_EatEyeball,
    Mission_Halloween_EatFrankenstein,
    Mission_Halloween_EatBat,
    Mission_Christmas_EatDeer,
    Mission_Christmas_EatSanta,
    Mission_Christmas_EatSnowman,
    Mission_Christmas_EatTree
}

/// <summary>
/// 皮肤获得途径
/// </summary>
public enum ESkinUnlockTypeMT
{
    Video,
    Clear,
    CoinBuy
}

/// <summary>
/// 皮肤限制类型
/// </summary>
public enum ESkinLimitType
{
    Time,
    GameNum,
    Own
}

/// <summary>
/// 节日
/// </summary>
public enum EFestival
{
    Halloween
}

/// <summary>
/// 国家
/// </summary>
public enum ECountry
{
    China,
    UnitedStates,
    Japan
}
