/*
 * Declares the ad categories: interstitial triggers, rewarded-video placements, action kinds and
 * ad kinds. It also keeps static state for ads: the current insert and reward kinds, a
 * last-interstitial time with its gap length, and the close callbacks for each ad kind. Because
 * all of this state is static, it is shared by every AdsManager instance.
 */
using TORVILOR;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdsManager : MonoBehaviour
{
    //是否开启加载嵌入式競價
    public static bool ShowAdsOnSceneLoaded;

    public enum EInserType
    {
        //点击重试
        GameOverClickRetry = 1,
    }
    private static EInserType m_InsertType;
    /// <summary>
    /// Static, so this value stays the same across scene loads and is shared by every instance;
    /// ADS_CD_INSERT holds the gap length it is paired with.
    /// </summary>
    public static float Time_Last_InsertAds = 0;
    private static float ADS_CD_INSERT = 60.0F;
    /// <summary>
    /// Placement values are given explicitly, so a new entry needs a new number and existing
    /// numbers should stay as they are, or values already in use would change meaning.
    /// </summary>
    public enum ERewardVideoType
    {
        //免费金币
        ShopCoin = 1,
        GameOverTurntable_Ranking = 2,
        TurntableOnceMore = 3,
        GameOverVideoExp_Ranking = 4,
        TryRandomSkinVideo = 5,
        GameOverTurntable_Survive = 6,
        GameOverVideoExp_Survive = 7,
        RankingAwardVidoeCoin = 8,
        ChestOpen = 9,
        SurviveRebirthVideo = 10,
        BuffVideoAddSize = 11,
        MissionVideoSkip = 12,
        MissionVideoSkipAfterGetAward = 13,
        MissionVideoGetDoubleAward = 14,
        MainMenuVideoCoin = 15,
        TournamentRetry_New = 16,
        TournamentRetry_Current = 17,
        VideoSkin_Watch = 18
    }
    private static ERewardVideoType m_RewardVideoType;
    public enum EActionType
    {
        Play = 1,
        Finish = 2,
        Fail = 3,
        Click = 4
    }
    /// <summary>
    /// Unlike the other enums in this class, EAdsType starts numbering at 0.
    /// </summary>
    public enum EAdsType
    {
        interstitial = 0,
        rewardedVideo = 1,
        banner = 2
    }

    /// <summary>
    /// Each field holds one delegate for one ad kind, shared by all instances.
    /// </summary>
    private static System.Action<bool> RewardCloseHandle;
    private static System.Action InsertCloseHandle;

    private void Awake() { }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode) { }

    public static void ShowInsertAds(EInserType type, System.Action onInsertClose = null)
    {
    }

    public static bool ShowRewardAds(ERewardVideoType type, System.Action<bool> onRewardClose, System.Action onOpenMsg = null, System.Action onCoseMsg = null)
    {
        return false;
    }

    void OnInserAdsStart() { }

    void OnInserAdsClose() { }

    void OnRewardAdsStart(string getFreeLockKey, int rewarded) { }

    void OnRewardAdsClose(string getFreeLockKey, int rewarded) { }

    void OnAdsClick(int action) { }
}
