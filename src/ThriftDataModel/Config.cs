/*
 * Defines the Config record and converts it to and from the Thrift wire format. Four required
 * members (Version, AssetBundleUrl, MinClientiOS, MinClientAndroid) are plain auto-properties.
 * Twenty-two optional members use backing fields, and their setters raise a matching flag in the
 * public __isset struct. Read fills the object through those setters, so every optional field
 * found on the wire gets its flag set. Write always emits the required four and emits an optional
 * field only when its flag is set (and, for strings, when the value is non-null). A read followed
 * by a write therefore keeps which optional fields were present.
 */
namespace ThriftDataModel
{
  
  [System.Serializable]
  public class Config : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Backing fields for the optional members; each one pairs with a same-named bool in Isset,
    /// which lets Write tell an explicitly assigned default (0, 0.0, null) from a value that was
    /// never assigned.
    /// </summary>
    private string _iosUpdateUrl;
    private string _androidUpdateUrl;
    private int _sparkLevelScoreValue;
    private int _redSpark;
    private int _greenSpark;
    private int _blueSpark;
    private double _critRangedMultiplier;
    private double _critMeleeMultiplier;
    private double _maxMeleeCrit;
    private double _maxRangedCrit;
    private double _maxLuck;
    private double _maxHealthBonus;
    private double _maxCoinIncrease;
    private double _dashAttackShootDelay;
    private double _dashShootDelay;
    private double _rangedTargetTime;
    private int _lastMissionId;
    private int _continueSynergonCost;
    private int _continueAscCost;
    private int _loginNetworkResponseTime;
    private string _minClientAmazon;
    private string _amazonUpdateUrl;

    /// <summary>
    /// Leaves the required fields at their defaults (0 and null) and every __isset flag false; Read
    /// is expected to populate an instance built this way.
    /// </summary>
    public Config() {
    }

    /// <summary>
    /// Sets only the four required fields and chains to the empty constructor, so all optional
    /// members stay unflagged and Write omits them until they are assigned.
    /// </summary>
    public Config(long version, string assetBundleUrl, string minClientiOS, string minClientAndroid) : this() {
      this.Version = version;
      this.AssetBundleUrl = assetBundleUrl;
      this.MinClientiOS = minClientiOS;
      this.MinClientAndroid = minClientAndroid;
    }

    /// <summary>
    /// Required members carry no __isset flag: Read tracks their presence in locals, and Write
    /// emits them unconditionally.
    /// </summary>
    public long Version { get; set; }

    public string AssetBundleUrl { get; set; }

    public string MinClientiOS { get; set; }

    public string MinClientAndroid { get; set; }

    /// <summary>
    /// The setter raises the flag even when the value is null; Write checks both the flag and null,
    /// so assigning null still keeps field 12 off the wire.
    /// </summary>
    public string IosUpdateUrl
    {
      get
      {
        return _iosUpdateUrl;
      }
      set
      {
        __isset.iosUpdateUrl = true;
        this._iosUpdateUrl = value;
      }
    }

    /// <summary>
    /// Same pattern as IosUpdateUrl; Write emits field 13 only if the flag is set and the value is
    /// non-null.
    /// </summary>
    public string AndroidUpdateUrl
    {
      get
      {
        return _androidUpdateUrl;
      }
      set
      {
        __isset.androidUpdateUrl = true;
        this._androidUpdateUrl = value;
      }
    }

    /// <summary>
    /// Write checks only the flag for value types, so explicitly assigning 0 writes field 14 with
    /// value 0, while never assigning it omits the field; the getter returns 0 in both cases, so
    /// presence must be read from __isset.sparkLevelScoreValue.
    /// </summary>
    public int SparkLevelScoreValue
    {
      get
      {
        return _sparkLevelScoreValue;
      }
      set
      {
        __isset.sparkLevelScoreValue = true;
        this._sparkLevelScoreValue = value;
      }
    }

    /// <summary>
    /// Fields 15 to 17 follow the int pattern: the flag alone decides whether Write sends the
    /// value.
    /// </summary>
    public int RedSpark
    {
      get
      {
        return _redSpark;
      }
      set
      {
        __isset.redSpark = true;
        this._redSpark = value;
      }
    }

    public int GreenSpark
    {
      get
      {
        return _greenSpark;
      }
      set
      {
        __isset.greenSpark = true;
        this._greenSpark = value;
      }
    }

    public int BlueSpark
    {
      get
      {
        return _blueSpark;
      }
      set
      {
        __isset.blueSpark = true;
        this._blueSpark = value;
      }
    }

    /// <summary>
    /// The double members (fields 18 to 27) follow the same rule; to know whether a value came from
    /// the wire, check its __isset flag rather than comparing against 0.0.
    /// </summary>
    public double CritRangedMultiplier
    {
      get
      {
        return _critRangedMultiplier;
      }
      set
      {
        __isset.critRangedMultiplier = true;
        this._critRangedMultiplier = value;
      }
    }

    public double CritMeleeMultiplier
    {
      get
      {
        return _critMeleeMultiplier;
      }
      set
      {
        __isset.critMeleeMultiplier = true;
        this._critMeleeMultiplier = value;
      }
    }

    public double MaxMeleeCrit
    {
      get
      {
        return _maxMeleeCrit;
      }
      set
      {
        __isset.maxMeleeCrit = true;
        this._maxMeleeCrit = value;
      }
    }

    public double MaxRangedCrit
    {
      get
      {
        return _maxRangedCrit;
      }
      set
      {
        __isset.maxRangedCrit = true;
        this._maxRangedCrit = value;
      }
    }

    public double MaxLuck
    {
      get
      {
        return _maxLuck;
      }
      set
      {
        __isset.maxLuck = true;
        this._maxLuck = value;
      }
    }

    public double MaxHealthBonus
    {
      get
      {
        return _maxHealthBonus;
      }
      set
      {
        __isset.maxHealthBonus = true;
        this._maxHealthBonus = value;
      }
    }

    public double MaxCoinIncrease
    {
      get
      {
        return _maxCoinIncrease;
      }
      set
      {
        __isset.maxCoinIncrease = true;
        this._maxCoinIncrease = value;
      }
    }

    public double DashAttackShootDelay
    {
      get
      {
        return _dashAttackShootDelay;
      }
      set
      {
        __isset.dashAttackShootDelay = true;
        this._dashAttackShootDelay = value;
      }
    }

    public double DashShootDelay
    {
      get
      {
        return _dashShootDelay;
      }
      set
      {
        __isset.dashShootDelay = true;
        this._dashShootDelay = value;
      }
    }

    public double RangedTargetTime
    {
      get
      {
        return _rangedTargetTime;
      }
      set
      {
        __isset.rangedTargetTime = true;
        this._rangedTargetTime = value;
      }
    }

    /// <summary>
    /// Int field 28; the setter flags it even when the same value is re-assigned, and a flag is
    /// never cleared by any code here.
    /// </summary>
    public int LastMissionId
    {
      get
      {
        return _lastMissionId;
      }
      set
      {
        __isset.lastMissionId = true;
        this._lastMissionId = value;
      }
    }

    /// <summary>
    /// Int fields 29 and 30 use the same flag-on-set pattern as the other value-type members.
    /// </summary>
    public int ContinueSynergonCost
    {
      get
      {
        return _continueSynergonCost;
      }
      set
      {
        __isset.continueSynergonCost = true;
        this._continueSynergonCost = value;
      }
    }

    public int ContinueAscCost
    {
      get
      {
        return _continueAscCost;
      }
      set
      {
        __isset.continueAscCost = true;
        this._continueAscCost = value;
      }
    }

    /// <summary>
    /// Int field 31; like the others, it is sent by Write only after an assignment or a Read that
    /// received it.
    /// </summary>
    public int LoginNetworkResponseTime
    {
      get
      {
        return _loginNetworkResponseTime;
      }
      set
      {
        __isset.loginNetworkResponseTime = true;
        this._loginNetworkResponseTime = value;
      }
    }

    /// <summary>
    /// String field 32; the same null-and-flag rule as the other optional strings applies in Write.
    /// </summary>
    public string MinClientAmazon
    {
      get
      {
        return _minClientAmazon;
      }
      set
      {
        __isset.minClientAmazon = true;
        this._minClientAmazon = value;
      }
    }

    /// <summary>
    /// String field 33, the last optional member; Write emits it just before the stop marker.
    /// </summary>
    public string AmazonUpdateUrl
    {
      get
      {
        return _amazonUpdateUrl;
      }
      set
      {
        __isset.amazonUpdateUrl = true;
        this._amazonUpdateUrl = value;
      }
    }

    /// <summary>
    /// Holds one public bool per optional member. Because it is a struct held in a field, all flags
    /// start false. Callers can set or clear a flag directly without touching the value; for
    /// example, clearing __isset.maxLuck after assigning MaxLuck makes Write skip field 22.
    /// </summary>
    [System.Serializable]
    public struct Isset {
      public bool iosUpdateUrl;
      public bool androidUpdateUrl;
      public bool sparkLevelScoreValue;
      public bool redSpark;
      public bool greenSpark;
      public bool blueSpark;
      public bool critRangedMultiplier;
      public bool critMeleeMultiplier;
      public bool maxMeleeCrit;
      public bool maxRangedCrit;
      public bool maxLuck;
      public bool maxHealthBonus;
      public bool maxCoinIncrease;
      public bool dashAttackShootDelay;
      public bool dashShootDelay;
      public bool rangedTargetTime;
      public bool lastMissionId;
      public bool continueSynergonCost;
      public bool continueAscCost;
      public bool loginNetworkResponseTime;
      public bool minClientAmazon;
      public bool amazonUpdateUrl;
    }
    /// <summary>
    /// Shared state between the property setters, which only ever set flags to true, and Write,
    /// which reads them; Read affects it indirectly through the setters.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Reads field headers in a loop until the Stop marker and dispatches on the numeric field ID.
    /// Each case accepts only its expected wire type and otherwise skips the value, leaving the
    /// property unchanged. If an ID repeats, the later value overwrites the earlier one. Missing
    /// required fields are reported only after the whole struct has been consumed.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // Local presence flags for the required fields; they live only for this call, so each Read
      // validates its own input independently of earlier reads.
      bool isset_version = false;
      bool isset_assetBundleUrl = false;
      bool isset_minClientiOS = false;
      bool isset_minClientAndroid = false;
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        // Stop marks the end of the struct's fields and has no ID or value to consume, so the loop
        // exits before ReadFieldEnd.
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          // Field 1 must be I64; any other type is skipped, which leaves isset_version false and
          // makes the final check throw.
          case 1:
            if (field.Type == Thrift.Protocol.TType.I64) {
              Version = iprot.ReadI64();
              isset_version = true;
            } else { 
              // Skip consumes the mismatched value so the stream stays aligned; without it, the
              // next ReadFieldBegin would parse value bytes as a field header.
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.String) {
              AssetBundleUrl = iprot.ReadString();
              isset_assetBundleUrl = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs jump from 2 to 10, so fields numbered 3 to 9 fall to the default case and are
          // skipped.
          case 10:
            if (field.Type == Thrift.Protocol.TType.String) {
              MinClientiOS = iprot.ReadString();
              isset_minClientiOS = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == Thrift.Protocol.TType.String) {
              MinClientAndroid = iprot.ReadString();
              isset_minClientAndroid = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Optional fields are assigned through their property setters, which raise the __isset
          // flags; no local flag is kept, so their absence is not an error.
          case 12:
            if (field.Type == Thrift.Protocol.TType.String) {
              IosUpdateUrl = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == Thrift.Protocol.TType.String) {
              AndroidUpdateUrl = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Fields 14 to 17 accept only I32; a value sent with another type is skipped, and the
          // property keeps its previous value and flag.
          case 14:
            if (field.Type == Thrift.Protocol.TType.I32) {
              SparkLevelScoreValue = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == Thrift.Protocol.TType.I32) {
              RedSpark = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == Thrift.Protocol.TType.I32) {
              GreenSpark = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == Thrift.Protocol.TType.I32) {
              BlueSpark = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Fields 18 to 27 accept only Double; for example, an I32 sent as field 22 is skipped,
          // and MaxLuck stays unflagged unless it was assigned earlier.
          case 18:
            if (field.Type == Thrift.Protocol.TType.Double) {
              CritRangedMultiplier = iprot.ReadDouble();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == Thrift.Protocol.TType.Double) {
              CritMeleeMultiplier = iprot.ReadDouble();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == Thrift.Protocol.TType.Double) {
              MaxMeleeCrit = iprot.ReadDouble();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == Thrift.Protocol.TType.Double) {
              MaxRangedCrit = iprot.ReadDouble();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == Thrift.Protocol.TType.Double) {
              MaxLuck = iprot.ReadDouble();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == Thrift.Protocol.TType.Double) {
              MaxHealthBonus = iprot.ReadDouble();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == Thrift.Protocol.TType.Double) {
              MaxCoinIncrease = iprot.ReadDouble();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == Thrift.Protocol.TType.Double) {
              DashAttackShootDelay = iprot.ReadDouble();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == Thrift.Protocol.TType.Double) {
              DashShootDelay = iprot.ReadDouble();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 27:
            if (field.Type == Thrift.Protocol.TType.Double) {
              RangedTargetTime = iprot.ReadDouble();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Fields 28 to 31 return to I32 and fields 32 and 33 to String, mirroring the types
          // Write uses for the same IDs.
          case 28:
            if (field.Type == Thrift.Protocol.TType.I32) {
              LastMissionId = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 29:
            if (field.Type == Thrift.Protocol.TType.I32) {
              ContinueSynergonCost = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == Thrift.Protocol.TType.I32) {
              ContinueAscCost = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 31:
            if (field.Type == Thrift.Protocol.TType.I32) {
              LoginNetworkResponseTime = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 32:
            if (field.Type == Thrift.Protocol.TType.String) {
              MinClientAmazon = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 33:
            if (field.Type == Thrift.Protocol.TType.String) {
              AmazonUpdateUrl = iprot.ReadString();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs this class does not know are skipped, so extra fields in the input do not break
          // parsing.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called after every non-Stop field, including skipped ones, to keep the protocol's begin
        // and end calls paired.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // Checked in this order after ReadStructEnd, so the first missing one throws INVALID_DATA.
      // Properties already read stay assigned on the instance. For example, input with IDs 1, 2
      // and 10 but not 11 sets Version, AssetBundleUrl and MinClientiOS, then throws at the
      // MinClientAndroid check.
      if (!isset_version)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_assetBundleUrl)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_minClientiOS)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_minClientAndroid)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes fields in ascending ID order, matching the IDs and wire types Read expects, so Write
    /// output fed back to Read round-trips the flagged members.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Config");
      oprot.WriteStructBegin(struc);
      // A single TField is reused; its Name, Type and ID are overwritten before each
      // WriteFieldBegin, so every field must set all three.
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      // The required fields are written with no flag or null check, whatever values they hold.
      field.Name = "version";
      field.Type = Thrift.Protocol.TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Version);
      oprot.WriteFieldEnd();
      field.Name = "assetBundleUrl";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(AssetBundleUrl);
      oprot.WriteFieldEnd();
      field.Name = "minClientiOS";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(MinClientiOS);
      oprot.WriteFieldEnd();
      field.Name = "minClientAndroid";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(MinClientAndroid);
      oprot.WriteFieldEnd();
      // Optional strings need both a non-null value and a raised flag before they are written.
      if (IosUpdateUrl != null && __isset.iosUpdateUrl) {
        field.Name = "iosUpdateUrl";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(IosUpdateUrl);
        oprot.WriteFieldEnd();
      }
      if (AndroidUpdateUrl != null && __isset.androidUpdateUrl) {
        field.Name = "androidUpdateUrl";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(AndroidUpdateUrl);
        oprot.WriteFieldEnd();
      }
      // Value-type optionals test only the flag, because an int or double cannot be null.
      if (__isset.sparkLevelScoreValue) {
        field.Name = "sparkLevelScoreValue";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SparkLevelScoreValue);
        oprot.WriteFieldEnd();
      }
      if (__isset.redSpark) {
        field.Name = "redSpark";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RedSpark);
        oprot.WriteFieldEnd();
      }
      if (__isset.greenSpark) {
        field.Name = "greenSpark";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GreenSpark);
        oprot.WriteFieldEnd();
      }
      if (__isset.blueSpark) {
        field.Name = "blueSpark";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BlueSpark);
        oprot.WriteFieldEnd();
      }
      if (__isset.critRangedMultiplier) {
        field.Name = "critRangedMultiplier";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(CritRangedMultiplier);
        oprot.WriteFieldEnd();
      }
      if (__isset.critMeleeMultiplier) {
        field.Name = "critMeleeMultiplier";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(CritMeleeMultiplier);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxMeleeCrit) {
        field.Name = "maxMeleeCrit";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(MaxMeleeCrit);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxRangedCrit) {
        field.Name = "maxRangedCrit";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(MaxRangedCrit);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxLuck) {
        field.Name = "maxLuck";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(MaxLuck);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxHealthBonus) {
        field.Name = "maxHealthBonus";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(MaxHealthBonus);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxCoinIncrease) {
        field.Name = "maxCoinIncrease";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(MaxCoinIncrease);
        oprot.WriteFieldEnd();
      }
      if (__isset.dashAttackShootDelay) {
        field.Name = "dashAttackShootDelay";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(DashAttackShootDelay);
        oprot.WriteFieldEnd();
      }
      if (__isset.dashShootDelay) {
        field.Name = "dashShootDelay";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(DashShootDelay);
        oprot.WriteFieldEnd();
      }
      if (__isset.rangedTargetTime) {
        field.Name = "rangedTargetTime";
        field.Type = Thrift.Protocol.TType.Double;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(RangedTargetTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.lastMissionId) {
        field.Name = "lastMissionId";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 28;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(LastMissionId);
        oprot.WriteFieldEnd();
      }
      if (__isset.continueSynergonCost) {
        field.Name = "continueSynergonCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 29;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ContinueSynergonCost);
        oprot.WriteFieldEnd();
      }
      if (__isset.continueAscCost) {
        field.Name = "continueAscCost";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ContinueAscCost);
        oprot.WriteFieldEnd();
      }
      if (__isset.loginNetworkResponseTime) {
        field.Name = "loginNetworkResponseTime";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 31;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(LoginNetworkResponseTime);
        oprot.WriteFieldEnd();
      }
      if (MinClientAmazon != null && __isset.minClientAmazon) {
        field.Name = "minClientAmazon";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 32;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(MinClientAmazon);
        oprot.WriteFieldEnd();
      }
      if (AmazonUpdateUrl != null && __isset.amazonUpdateUrl) {
        field.Name = "amazonUpdateUrl";
        field.Type = Thrift.Protocol.TType.String;
        field.ID = 33;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(AmazonUpdateUrl);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends Read's loop on the receiving side; without it, a reader would
      // try to parse whatever follows as another field header.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every member regardless of __isset, so unset optional numbers show 0 and unset
    /// strings show nothing. This output cannot distinguish an absent field from a default one;
    /// check __isset for that.
    /// </summary>
    public override string ToString() {
      // StringBuilder.Append formats the numbers with the current culture, so doubles may print
      // with a comma as the decimal separator.
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("Config(");
      __sb.Append("Version: ");
      __sb.Append(Version);
      __sb.Append(",AssetBundleUrl: ");
      __sb.Append(AssetBundleUrl);
      __sb.Append(",MinClientiOS: ");
      __sb.Append(MinClientiOS);
      __sb.Append(",MinClientAndroid: ");
      __sb.Append(MinClientAndroid);
      __sb.Append(",IosUpdateUrl: ");
      __sb.Append(IosUpdateUrl);
      __sb.Append(",AndroidUpdateUrl: ");
      __sb.Append(AndroidUpdateUrl);
      __sb.Append(",SparkLevelScoreValue: ");
      __sb.Append(SparkLevelScoreValue);
      __sb.Append(",RedSpark: ");
      __sb.Append(RedSpark);
      __sb.Append(",GreenSpark: ");
      __sb.Append(GreenSpark);
      __sb.Append(",BlueSpark: ");
      __sb.Append(BlueSpark);
      __sb.Append(",CritRangedMultiplier: ");
      __sb.Append(CritRangedMultiplier);
      __sb.Append(",CritMeleeMultiplier: ");
      __sb.Append(CritMeleeMultiplier);
      __sb.Append(",MaxMeleeCrit: ");
      __sb.Append(MaxMeleeCrit);
      __sb.Append(",MaxRangedCrit: ");
      __sb.Append(MaxRangedCrit);
      __sb.Append(",MaxLuck: ");
      __sb.Append(MaxLuck);
      __sb.Append(",MaxHealthBonus: ");
      __sb.Append(MaxHealthBonus);
      __sb.Append(",MaxCoinIncrease: ");
      __sb.Append(MaxCoinIncrease);
      __sb.Append(",DashAttackShootDelay: ");
      __sb.Append(DashAttackShootDelay);
      __sb.Append(",DashShootDelay: ");
      __sb.Append(DashShootDelay);
      __sb.Append(",RangedTargetTime: ");
      __sb.Append(RangedTargetTime);
      __sb.Append(",LastMissionId: ");
      __sb.Append(LastMissionId);
      __sb.Append(",ContinueSynergonCost: ");
      __sb.Append(ContinueSynergonCost);
      __sb.Append(",ContinueAscCost: ");
      __sb.Append(ContinueAscCost);
      __sb.Append(",LoginNetworkResponseTime: ");
      __sb.Append(LoginNetworkResponseTime);
      __sb.Append(",MinClientAmazon: ");
      __sb.Append(MinClientAmazon);
      __sb.Append(",AmazonUpdateUrl: ");
      __sb.Append(AmazonUpdateUrl);
      // The closing parenthesis matches the "Config(" prefix; fields are separated by commas with
      // no space before each name.
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
