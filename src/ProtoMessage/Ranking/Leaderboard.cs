/*
 * Defines the ranking protobuf messages: Conf carries a string list, several optional numbers and
 * an optional CountryRank; Key wraps one required string; PersonScore and CountryScore hold
 * per-entry values; and PersonalRank nests PersonScore rows. Each optional scalar keeps a nullable
 * backing field, so protobuf-net can tell an absent field from one set to zero through the paired
 * Specified, ShouldSerialize and Reset members. Tags the classes don't declare are kept in each
 * class's extension object.
 */
namespace ProtoMessage.Ranking
{
  /// <summary>
  /// The ProtoMember numbers below are the field tags on the wire; properties can be renamed
  /// freely, but changing a number or DataFormat stops bytes written earlier from decoding into the
  /// same field.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Conf")]
  public class Conf : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Readonly and never null; with no setter, deserialization adds into this same list, so
    /// decoding into an instance that already holds entries keeps them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _addrs = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(1, Name=@"addrs", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> addrs
    {
      get { return _addrs; }
    }
  
    /// <summary>
    /// Null means the field was absent on the wire; the public getter hides that by returning 0, so
    /// cacheSecondsSpecified is the only way to tell.
    /// </summary>
    private int? _cacheSeconds;
    /// <summary>
    /// TwosComplement writes a plain varint, so a negative value costs ten bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"cacheSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int cacheSeconds
    {
      get { return _cacheSeconds ?? default(int); }
      set { _cacheSeconds = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool cacheSecondsSpecified
    {
      get { return _cacheSeconds != null; }
      // Flipping the flag only acts on a change: setting true while null stores the current getter
      // value, 0, so the field is then written as an explicit 0; setting false while set nulls it;
      // setting it to its present state does nothing.
      set { if (value == (_cacheSeconds == null)) _cacheSeconds = value ? this.cacheSeconds : (int?)null; }
    }
    /// <summary>
    /// protobuf-net calls ShouldSerializeX to decide whether to write member X, so an unset field
    /// is left out of the bytes entirely; ResetX clears it back to absent.
    /// </summary>
    private bool ShouldSerializecacheSeconds() { return cacheSecondsSpecified; }
    private void ResetcacheSeconds() { cacheSecondsSpecified = false; }
  
    /// <summary>
    /// Same nullable pattern as _cacheSeconds, but 64-bit; the long getter reads 0 when the value
    /// was never sent.
    /// </summary>
    private long? _serverTimestamp;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"serverTimestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long serverTimestamp
    {
      get { return _serverTimestamp ?? default(long); }
      set { _serverTimestamp = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool serverTimestampSpecified
    {
      get { return _serverTimestamp != null; }
      // Example: after serverTimestamp = 5, setting serverTimestampSpecified = false drops the 5;
      // setting it true again stores 0, not 5.
      set { if (value == (_serverTimestamp == null)) _serverTimestamp = value ? this.serverTimestamp : (long?)null; }
    }
    private bool ShouldSerializeserverTimestamp() { return serverTimestampSpecified; }
    private void ResetserverTimestamp() { serverTimestampSpecified = false; }
  
    /// <summary>
    /// Absent and zero read alike through leaderboardBaseTimestamp; check
    /// leaderboardBaseTimestampSpecified before using the value.
    /// </summary>
    private long? _leaderboardBaseTimestamp;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"leaderboardBaseTimestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long leaderboardBaseTimestamp
    {
      get { return _leaderboardBaseTimestamp ?? default(long); }
      set { _leaderboardBaseTimestamp = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool leaderboardBaseTimestampSpecified
    {
      get { return _leaderboardBaseTimestamp != null; }
      set { if (value == (_leaderboardBaseTimestamp == null)) _leaderboardBaseTimestamp = value ? this.leaderboardBaseTimestamp : (long?)null; }
    }
    private bool ShouldSerializeleaderboardBaseTimestamp() { return leaderboardBaseTimestampSpecified; }
    private void ResetleaderboardBaseTimestamp() { leaderboardBaseTimestampSpecified = false; }
  
    /// <summary>
    /// Nullable int like _cacheSeconds; leaderboardPeriod reads 0 when the sender omitted it.
    /// </summary>
    private int? _leaderboardPeriod;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"leaderboardPeriod", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int leaderboardPeriod
    {
      get { return _leaderboardPeriod ?? default(int); }
      set { _leaderboardPeriod = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool leaderboardPeriodSpecified
    {
      get { return _leaderboardPeriod != null; }
      set { if (value == (_leaderboardPeriod == null)) _leaderboardPeriod = value ? this.leaderboardPeriod : (int?)null; }
    }
    private bool ShouldSerializeleaderboardPeriod() { return leaderboardPeriodSpecified; }
    private void ResetleaderboardPeriod() { leaderboardPeriodSpecified = false; }
  
    /// <summary>
    /// A message-typed member has no Specified pair: null is its absent state and is not written,
    /// so readers must check for null before reading through it.
    /// </summary>
    private CountryRank _lastCountryRank = default(CountryRank);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"lastCountryRank", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(CountryRank))]
    public CountryRank lastCountryRank
    {
      get { return _lastCountryRank; }
      set { _lastCountryRank = value; }
    }
  
    /// <summary>
    /// Carried as an int, not a bool; whatever value the sender puts here is kept as-is, and an
    /// absent field reads as 0 through the getter.
    /// </summary>
    private int? _isCountryAwardAvailable;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"isCountryAwardAvailable", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int isCountryAwardAvailable
    {
      get { return _isCountryAwardAvailable ?? default(int); }
      set { _isCountryAwardAvailable = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool isCountryAwardAvailableSpecified
    {
      get { return _isCountryAwardAvailable != null; }
      set { if (value == (_isCountryAwardAvailable == null)) _isCountryAwardAvailable = value ? this.isCountryAwardAvailable : (int?)null; }
    }
    private bool ShouldSerializeisCountryAwardAvailable() { return isCountryAwardAvailableSpecified; }
    private void ResetisCountryAwardAvailable() { isCountryAwardAvailableSpecified = false; }
  
    /// <summary>
    /// Holds field data read from the wire whose tags this class does not declare, so a decode
    /// followed by an encode keeps those fields.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit interface member, reachable only through an IExtensible reference; with
    /// createIfMissing false it hands back the field as it stands, null when nothing unknown was
    /// stored.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Wraps a single string so it can be nested as a required sub-message of PersonScore.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Key")]
  public class Key : global::ProtoBuf.IExtensible
  {
    private string _idfa;
    /// <summary>
    /// Marked required, so there is no Specified or ShouldSerialize pair; the field is always meant
    /// to be present.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"idfa", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string idfa
    {
      // Returns the raw field, so an unset value reads null, unlike the optional strings in
      // PersonScore that read "".
      get { return _idfa; }
      set { _idfa = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// One person's row: a required Key followed by optional profile and counter fields, each
  /// absent-aware through its Specified member.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PersonScore")]
  public class PersonScore : global::ProtoBuf.IExtensible
  {
    private Key _key;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Key key
    {
      get { return _key; }
      set { _key = value; }
    }
    private string _nick;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"nick", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string nick
    {
      // Returns "" when unset so callers can use it without a null check; nickSpecified still
      // reports whether a nick was really present.
      get { return _nick ?? ""; }
      set { _nick = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool nickSpecified
    {
      get { return _nick != null; }
      // Setting nickSpecified = true on an unset nick stores "", so an empty string is then
      // written; assigning nick = null clears it back to absent.
      set { if (value == (_nick == null)) _nick = value ? this.nick : (string)null; }
    }
    private bool ShouldSerializenick() { return nickSpecified; }
    private void Resetnick() { nickSpecified = false; }
  
    /// <summary>
    /// Reads "" when unset; countryCodeSpecified tells an omitted code from an empty one.
    /// </summary>
    private string _countryCode;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"countryCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string countryCode
    {
      get { return _countryCode ?? ""; }
      set { _countryCode = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool countryCodeSpecified
    {
      get { return _countryCode != null; }
      set { if (value == (_countryCode == null)) _countryCode = value ? this.countryCode : (string)null; }
    }
    private bool ShouldSerializecountryCode() { return countryCodeSpecified; }
    private void ResetcountryCode() { countryCodeSpecified = false; }
  
    /// <summary>
    /// Absent and 0 read the same through level; levelSpecified tells them apart.
    /// </summary>
    private int? _level;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int level
    {
      get { return _level ?? default(int); }
      set { _level = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool levelSpecified
    {
      get { return _level != null; }
      set { if (value == (_level == null)) _level = value ? this.level : (int?)null; }
    }
    private bool ShouldSerializelevel() { return levelSpecified; }
    private void Resetlevel() { levelSpecified = false; }
  
    /// <summary>
    /// Each counter from here on follows the same nullable-int pattern, tags 5 through 9, all
    /// varint-encoded.
    /// </summary>
    private int? _totalScore;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"totalScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int totalScore
    {
      get { return _totalScore ?? default(int); }
      set { _totalScore = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool totalScoreSpecified
    {
      get { return _totalScore != null; }
      // Example: totalScore = 50 then totalScoreSpecified = false drops it, so totalScore reads 0
      // and the field is not written; setting the flag true afterwards stores 0, not 50.
      set { if (value == (_totalScore == null)) _totalScore = value ? this.totalScore : (int?)null; }
    }
    private bool ShouldSerializetotalScore() { return totalScoreSpecified; }
    private void ResettotalScore() { totalScoreSpecified = false; }
  
    /// <summary>
    /// An increasedScore of 0 that was explicitly set is written, unlike an unset one, because
    /// ShouldSerializeincreasedScore checks presence, not value.
    /// </summary>
    private int? _increasedScore;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"increasedScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int increasedScore
    {
      get { return _increasedScore ?? default(int); }
      set { _increasedScore = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool increasedScoreSpecified
    {
      get { return _increasedScore != null; }
      set { if (value == (_increasedScore == null)) _increasedScore = value ? this.increasedScore : (int?)null; }
    }
    private bool ShouldSerializeincreasedScore() { return increasedScoreSpecified; }
    private void ResetincreasedScore() { increasedScoreSpecified = false; }
  
    /// <summary>
    /// Stored as int32, so totals above int.MaxValue cannot be represented in this field.
    /// </summary>
    private int? _totalGameDuration;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"totalGameDuration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int totalGameDuration
    {
      get { return _totalGameDuration ?? default(int); }
      set { _totalGameDuration = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool totalGameDurationSpecified
    {
      get { return _totalGameDuration != null; }
      set { if (value == (_totalGameDuration == null)) _totalGameDuration = value ? this.totalGameDuration : (int?)null; }
    }
    private bool ShouldSerializetotalGameDuration() { return totalGameDurationSpecified; }
    private void ResettotalGameDuration() { totalGameDurationSpecified = false; }
  
    private int? _totalWinTimes;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"totalWinTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int totalWinTimes
    {
      get { return _totalWinTimes ?? default(int); }
      set { _totalWinTimes = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool totalWinTimesSpecified
    {
      get { return _totalWinTimes != null; }
      set { if (value == (_totalWinTimes == null)) _totalWinTimes = value ? this.totalWinTimes : (int?)null; }
    }
    private bool ShouldSerializetotalWinTimes() { return totalWinTimesSpecified; }
    /// <summary>
    /// Clears to absent rather than to 0, so a reset counter is omitted from the next serialization
    /// instead of written as zero.
    /// </summary>
    private void ResettotalWinTimes() { totalWinTimesSpecified = false; }
  
    /// <summary>
    /// The highest tag in PersonScore is 9; a new field needs a number not used above.
    /// </summary>
    private int? _totalKills;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"totalKills", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int totalKills
    {
      get { return _totalKills ?? default(int); }
      set { _totalKills = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool totalKillsSpecified
    {
      get { return _totalKills != null; }
      set { if (value == (_totalKills == null)) _totalKills = value ? this.totalKills : (int?)null; }
    }
    private bool ShouldSerializetotalKills() { return totalKillsSpecified; }
    private void ResettotalKills() { totalKillsSpecified = false; }
  
    /// <summary>
    /// Each message class keeps its own unknown-field store; nested messages do not share one.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Pairs a required country string with an optional score, the per-country counterpart to
  /// PersonScore.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CountryScore")]
  public class CountryScore : global::ProtoBuf.IExtensible
  {
    private string _countryCode;
    /// <summary>
    /// Required, and unlike PersonScore.countryCode it has no Specified pair and no "" fallback.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"countryCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string countryCode
    {
      get { return _countryCode; }
      set { _countryCode = value; }
    }
    /// <summary>
    /// Absent and zero scores read alike; check scoreSpecified when 0 matters.
    /// </summary>
    private int? _score;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int score
    {
      get { return _score ?? default(int); }
      set { _score = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool scoreSpecified
    {
      get { return _score != null; }
      set { if (value == (_score == null)) _score = value ? this.score : (int?)null; }
    }
    private bool ShouldSerializescore() { return scoreSpecified; }
    private void Resetscore() { scoreSpecified = false; }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// A list of PersonScore rows plus a separate self row and selfPlacing number, both optional.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PersonalRank")]
  public class PersonalRank : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Never null; decoded rows are appended in wire order, so list order is the order the sender
    /// wrote them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PersonScore> _persons = new global::System.Collections.Generic.List<PersonScore>();
    [global::ProtoBuf.ProtoMember(1, Name=@"persons", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PersonScore> persons
    {
      get { return _persons; }
    }
  
    /// <summary>
    /// Null when the sender left it out; nothing here ties it to an entry of persons.
    /// </summary>
    private PersonScore _self = default(PersonScore);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"self", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(PersonScore))]
    public PersonScore self
    {
      get { return _self; }
      set { _self = value; }
    }
    /// <summary>
    /// Reads 0 when absent; use selfPlacingSpecified before treating 0 as a placing.
    /// </summary>
    private int? _selfPlacing;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"selfPlacing", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int selfPlacing
    {
      get { return _selfPlacing ?? default(int); }
      set { _selfPlacing = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool selfPlacingSpecified
    {
      get { return _selfPlacing != null; }
      set { if (value == (_selfPlacing == null)) _selfPlacing = value ? this.selfPlacing : (int?)null; }
    }
    private bool ShouldSerializeselfPlacing() { return selfPlacingSpecified; }
    private void ResetselfPlacing() { selfPlacingSpecified = false; }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
