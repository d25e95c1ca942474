/*
 * Tracks a daily tournament whose round, retries, award index and over flag are stored as JSON
 * through GameData. The data resets when its stored timestamp falls on a different calendar day
 * from the time given to Load. Awake loads at once and marks the manager initialised, then
 * FixedUpdate counts RemainSeconds down and reloads at the next midnight. A match runs StartMatch
 * then AddRound, RetryMatch allows up to MAX_RETRY restarts, and GetAward pays awards in sequence.
 */
using UnityEngine;
using System;


public class TournamentManager : MonoBehaviour
{
    public static TournamentManager Instance { get; private set; }

    public const uint MAX_ROUND = 5;
    public const uint MAX_RETRY = 1;

    /// <summary>
    /// JsonUtility serializes only public fields of a [Serializable] class, so new persisted state
    /// must be added as a public field here.
    /// </summary>
    [System.Serializable]
    class TournamentData
    {
        public long Timestamp;
        public uint Round;
        public uint RetryTimes;
        public uint AwardIndex;
        public bool IsOver;

        public TournamentData( long timestamp )
        {
            Timestamp = timestamp;
            Round = 0;
            RetryTimes = 0;
            AwardIndex = 0;
            IsOver = false;
        }
    }

    private TournamentData m_Data = null;
    /// <summary>
    /// Timestamp given to the most recent Load; CreatNewData reuses it, so a reset stamps the data
    /// with that time rather than the present.
    /// </summary>
    public long m_ServerTime = 0;

    public double RemainSeconds { get; private set; }
    public uint Round {
        get {
            if (m_Data == null)
                return 0;
            return m_Data.Round;
        }
    }

    public uint RetryTimes {
        get {
            if (m_Data == null)
                return 0;
            return m_Data.RetryTimes;
        }
    }

    public bool IsOver {
        get {
            if (m_Data == null)
                return true;
            return m_Data.IsOver;
        }
    }

    public uint AwardIndex {
        get {
            if (m_Data == null)
                return 0;
            return m_Data.AwardIndex;
        }
    }

    public bool IsGetAward {
        get {
            if (m_Data == null)
                return true;
            return m_Data.AwardIndex >= AwardSetting.Instance.Tournament.Length;
        }
    }

    public bool IsShowHint {
        get {
            if (m_Data == null)
                return false;
            // && binds tighter than ||: the hint is hidden when the run is over with retries used
            // up, or when every award is taken. Example: over with RetryTimes 0 and awards left
            // still shows it.
            return !(IsOver && RetryTimes >= MAX_RETRY || IsGetAward);
        }
    }

    public bool IsInit { get; private set; }
    public bool IsInMatch { get; private set; }


    void Awake()
    {
        Instance = this;
        OnGetServerTime();
    }

    void FixedUpdate()
    {
        if ( !IsInit )
            return;

        RemainSeconds -= Time.fixedUnscaledDeltaTime;
        if( RemainSeconds <= 0 )
        {
            DateTime time = MagicTavernHelper.ConvertFromUnixTimestamp( m_Data.Timestamp );
            time = time.AddDays( 1 );
			// Drops the time of day, so the reload uses midnight of the day after the stored
			// timestamp, a new day that resets progress.
			time = new DateTime( time.Year, time.Month, time.Day );
            Load( MagicTavernHelper.ConvertToUnixTimestamp( time ) );
        }
    }

    private void OnGetServerTime()
    {
        Load( TUtility.TimestampNow );
        // The tournament button appears only once at least one game has been played and the main
        // menu window is open.
        if (GameData.GetTotalPlayTimes() >= 1 && UIManager.Instance != null)
        {
            UIMainMenu window = UIManager.Instance.GetOpenWindow<UIMainMenu>(EUIName.MainMenu);
            if (window != null)
            {
                window.Btn_Tournament.gameObject.SetActive(true);
                if (IsShowHint)
                {
                    window.Btn_Tournament.GetComponent<Animation>().enabled = true;
                }
            }
        }
        IsInit = true;
    }

    private void Load( long serverTimestamp )
    {
        m_ServerTime = serverTimestamp;
        string json = GameData.GetTournament();

        if (string.IsNullOrEmpty(json))
        {
            m_Data = new TournamentData( serverTimestamp );
            Save();
        }
        else
        {
            m_Data = JsonUtility.FromJson<TournamentData>(json);

			DateTime oldTime = MagicTavernHelper.ConvertFromUnixTimestamp( m_Data.Timestamp );
			DateTime newTime = MagicTavernHelper.ConvertFromUnixTimestamp( serverTimestamp );

			// Same year, month and day keeps today's progress and refreshes only the timestamp, in
			// memory, since Save is not called on this path.
			if (oldTime.Year == newTime.Year && oldTime.Month == newTime.Month
				&& oldTime.Day == newTime.Day) {
                m_Data.Timestamp = serverTimestamp;
            } else {
                m_Data = new TournamentData( serverTimestamp );
                Save();
            }
        }

        DateTime dateTime = MagicTavernHelper.ConvertFromUnixTimestamp( m_Data.Timestamp );
        // Seconds left until midnight: 86400 minus seconds since midnight, e.g. a stamp at 18:00
        // gives 86400 - 64800 = 21600.
        RemainSeconds = (double)TimeSpan.TicksPerDay / TimeSpan.TicksPerSecond - dateTime.TimeOfDay.TotalSeconds;
    }

    private void Save()
    {
        string json = JsonUtility.ToJson(m_Data);
        GameData.SetTournament(json);
    }

    public void CreatNewData()
    {
        if (!IsInit)
            return;

        m_Data = new TournamentData(m_ServerTime);
        Save();

        DateTime dateTime = MagicTavernHelper.ConvertFromUnixTimestamp(m_Data.Timestamp);
        RemainSeconds = (double)TimeSpan.TicksPerDay / TimeSpan.TicksPerSecond - dateTime.TimeOfDay.TotalSeconds;
    }

    public void StartMatch()
    {
        IsInMatch = true;
    }

    public void AddRound(bool win)
    {
        // Counts a result only between StartMatch and here; IsInMatch is cleared afterwards so one
        // match cannot be scored twice.
        if (!IsInit || !IsInMatch)
            return;

        if (m_Data.IsOver)
            return;
        if( win )
        {
            ++m_Data.Round;
            if ( m_Data.Round >= MAX_ROUND )
            {
                m_Data.IsOver = true;
            }
        }
        else
        {
            m_Data.IsOver = true;
        }

        IsInMatch = false;
        GameData.AddTotalTournament();
        Save();
    }

    public void RetryMatch()
    {
        // Every case reaches the same branch: a retry is refused once all awards are claimed or
        // MAX_RETRY retries are used, and otherwise restarts from round 0.
        switch ( GameData.ABGameType )
        {
            case GameData.GameModeType.A :
            case GameData.GameModeType.B :
            default:
                if ( IsGetAward || m_Data.RetryTimes >= MAX_RETRY )
                    return;
                m_Data.Round = 0;
                break;
        }

        ++m_Data.RetryTimes;
        m_Data.IsOver = false;
        Save();
    }

    public void GetAward(Vector3? coinGetPos)
    {
        if (IsGetAward)
            return;

        // IsGetAward returned early unless AwardIndex is below the Tournament array length, so the
        // index is in range; awards are paid in array order.
        int nAwardValue = AwardSetting.Instance.Tournament[m_Data.AwardIndex].Value;
        
        GameData.SetCoin(nAwardValue, coinGetPos, true);
        ++m_Data.AwardIndex;
        Save();
    }
}
