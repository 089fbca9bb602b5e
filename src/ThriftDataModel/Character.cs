/*
 * Describes one character record of forty-eight fields and converts it to and from a Thrift
 * protocol stream. The fields are identifiers, asset strings, numeric stats and three parallel
 * sets of attack values. Each property setter flags its field in the public __isset struct. Write
 * emits only flagged fields and also skips flagged strings that are null. Read fills fields
 * through the same setters, so everything found on the wire is flagged. Read and Write share field
 * IDs 1 to 48 and their wire types, which must match the peer's definition for data to round-trip.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftDataModel
{
  /// <summary>
  /// No value is range-checked here; any int, double, bool or string given to a setter or read from
  /// the stream is stored as is.
  /// </summary>
  [Serializable]
  public class Character : TAbstractBase, TBase
  {
    /// <summary>
    /// Integer and double backing fields start at 0, and strings start at null. These defaults are
    /// what getters return for any field Read never saw.
    /// </summary>
    private int _characterId;
    private string _characterName;
    private int _characterReqId;
    private int _defaultArmorId;
    private int _defaultMeleeId;
    private int _defaultRangedId;
    private int _costItemId;
    private int _costCount;
    /// <summary>
    /// False is both the default and a legal transmitted value. Only __isset.hiddenWhileLocked
    /// tells whether it was ever assigned.
    /// </summary>
    private bool _hiddenWhileLocked;
    private string _asset;
    private string _turntableAsset;
    private string _portrait;
    private string _audioType;
    private int _bundleId;
    private int _portraitBundleId;
    private double _meleeCrit;
    private double _rangedCrit;
    private double _luck;
    private int _pickupRadius;
    private int _forwardSpeed;
    private int _lateralSpeed;
    private double _carSpeed;
    private double _carAcceleration;
    /// <summary>
    /// Held as a plain int, so whatever integer the peer sends is stored and re-sent without
    /// mapping to named values.
    /// </summary>
    private int _obstacleBehavior;
    private double _dashDuration;
    private double _altToMeleeFactor;
    private double _altMeleeDamage;
    private double _altRangedDamage;
    /// <summary>
    /// These two travel as I32, not as booleans. Read skips a Bool-typed field 29 or 30 and leaves
    /// the previous value in place.
    /// </summary>
    private int _canAltMelee;
    private int _canAltRanged;
    /// <summary>
    /// The attack values come in three parallel sets numbered 1 to 3: multiplier, X/Y/Z target,
    /// time and trigger string. Each member has its own ID and flag, so a partial set is
    /// representable. For example, Atk2TargetX can be present without Atk2TargetY, and Write sends
    /// only the flagged parts.
    /// </summary>
    private double _atk1DmgMult;
    private double _atk2DmgMult;
    private double _atk3DmgMult;
    private double _atk1TargetX;
    private double _atk1TargetY;
    private double _atk1TargetZ;
    private double _atk2TargetX;
    private double _atk2TargetY;
    private double _atk2TargetZ;
    private double _atk3TargetX;
    private double _atk3TargetY;
    private double _atk3TargetZ;
    private double _atk1Time;
    private double _atk2Time;
    private double _atk3Time;
    private string _atk1Trigger;
    private string _atk2Trigger;
    private string _atk3Trigger;

    /// <summary>
    /// Callers can set or clear individual flags in place. A cleared flag keeps the value in memory
    /// but stops Write from sending it.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Leaves every value at its type default and every flag false, so Write on a fresh instance
    /// emits only the Stop marker.
    /// </summary>
    public Character(){
    }

    /// <summary>
    /// Every setter follows the same two steps: flag the field, then store the value. Assigning the
    /// default still flags it: after CharacterId = 0, Write sends field 1 with value 0.
    /// </summary>
    public int CharacterId {
      get {
        return _characterId;
      }
      set {
        __isset.characterId = true;
        this._characterId = value;
      }
    }

    /// <summary>
    /// Assigning null still flags the field, but Write also requires a non-null value. So after
    /// CharacterName = null, field 2 is omitted while __isset.characterName stays true. The same
    /// holds for every string property.
    /// </summary>
    public string CharacterName {
      get {
        return _characterName;
      }
      set {
        __isset.characterName = true;
        this._characterName = value;
      }
    }

    public int CharacterReqId {
      get {
        return _characterReqId;
      }
      set {
        __isset.characterReqId = true;
        this._characterReqId = value;
      }
    }

    public int DefaultArmorId {
      get {
        return _defaultArmorId;
      }
      set {
        __isset.defaultArmorId = true;
        this._defaultArmorId = value;
      }
    }

    public int DefaultMeleeId {
      get {
        return _defaultMeleeId;
      }
      set {
        __isset.defaultMeleeId = true;
        this._defaultMeleeId = value;
      }
    }

    public int DefaultRangedId {
      get {
        return _defaultRangedId;
      }
      set {
        __isset.defaultRangedId = true;
        this._defaultRangedId = value;
      }
    }

    public int CostItemId {
      get {
        return _costItemId;
      }
      set {
        __isset.costItemId = true;
        this._costItemId = value;
      }
    }

    public int CostCount {
      get {
        return _costCount;
      }
      set {
        __isset.costCount = true;
        this._costCount = value;
      }
    }

    /// <summary>
    /// Assigning false flags the field, so Write sends field 9 with false rather than leaving it
    /// out.
    /// </summary>
    public bool HiddenWhileLocked {
      get {
        return _hiddenWhileLocked;
      }
      set {
        __isset.hiddenWhileLocked = true;
        this._hiddenWhileLocked = value;
      }
    }

    /// <summary>
    /// Asset, TurntableAsset, Portrait and AudioType are free strings with no format check here.
    /// Whatever the setter or Read receives is stored and sent back as is.
    /// </summary>
    public string Asset {
      get {
        return _asset;
      }
      set {
        __isset.asset = true;
        this._asset = value;
      }
    }

    public string TurntableAsset {
      get {
        return _turntableAsset;
      }
      set {
        __isset.turntableAsset = true;
        this._turntableAsset = value;
      }
    }

    public string Portrait {
      get {
        return _portrait;
      }
      set {
        __isset.portrait = true;
        this._portrait = value;
      }
    }

    public string AudioType {
      get {
        return _audioType;
      }
      set {
        __isset.audioType = true;
        this._audioType = value;
      }
    }

    /// <summary>
    /// BundleId and PortraitBundleId are separate I32 fields, 14 and 15, with separate flags, so
    /// one can be sent without the other.
    /// </summary>
    public int BundleId {
      get {
        return _bundleId;
      }
      set {
        __isset.bundleId = true;
        this._bundleId = value;
      }
    }

    public int PortraitBundleId {
      get {
        return _portraitBundleId;
      }
      set {
        __isset.portraitBundleId = true;
        this._portraitBundleId = value;
      }
    }

    /// <summary>
    /// Doubles are stored and sent as 64-bit floating point with no rounding or range check applied
    /// here.
    /// </summary>
    public double MeleeCrit {
      get {
        return _meleeCrit;
      }
      set {
        __isset.meleeCrit = true;
        this._meleeCrit = value;
      }
    }

    public double RangedCrit {
      get {
        return _rangedCrit;
      }
      set {
        __isset.rangedCrit = true;
        this._rangedCrit = value;
      }
    }

    public double Luck {
      get {
        return _luck;
      }
      set {
        __isset.luck = true;
        this._luck = value;
      }
    }

    /// <summary>
    /// PickupRadius, ForwardSpeed and LateralSpeed travel as whole numbers, so they cannot carry a
    /// fractional value. CarSpeed and CarAcceleration, by contrast, are doubles.
    /// </summary>
    public int PickupRadius {
      get {
        return _pickupRadius;
      }
      set {
        __isset.pickupRadius = true;
        this._pickupRadius = value;
      }
    }

    public int ForwardSpeed {
      get {
        return _forwardSpeed;
      }
      set {
        __isset.forwardSpeed = true;
        this._forwardSpeed = value;
      }
    }

    public int LateralSpeed {
      get {
        return _lateralSpeed;
      }
      set {
        __isset.lateralSpeed = true;
        this._lateralSpeed = value;
      }
    }

    public double CarSpeed {
      get {
        return _carSpeed;
      }
      set {
        __isset.carSpeed = true;
        this._carSpeed = value;
      }
    }

    public double CarAcceleration {
      get {
        return _carAcceleration;
      }
      set {
        __isset.carAcceleration = true;
        this._carAcceleration = value;
      }
    }

    public int ObstacleBehavior {
      get {
        return _obstacleBehavior;
      }
      set {
        __isset.obstacleBehavior = true;
        this._obstacleBehavior = value;
      }
    }

    public double DashDuration {
      get {
        return _dashDuration;
      }
      set {
        __isset.dashDuration = true;
        this._dashDuration = value;
      }
    }

    public double AltToMeleeFactor {
      get {
        return _altToMeleeFactor;
      }
      set {
        __isset.altToMeleeFactor = true;
        this._altToMeleeFactor = value;
      }
    }

    public double AltMeleeDamage {
      get {
        return _altMeleeDamage;
      }
      set {
        __isset.altMeleeDamage = true;
        this._altMeleeDamage = value;
      }
    }

    public double AltRangedDamage {
      get {
        return _altRangedDamage;
      }
      set {
        __isset.altRangedDamage = true;
        this._altRangedDamage = value;
      }
    }

    /// <summary>
    /// Despite the yes/no style of the name, this is an arbitrary 32-bit integer. Any value, not
    /// just 0 or 1, is stored and written.
    /// </summary>
    public int CanAltMelee {
      get {
        return _canAltMelee;
      }
      set {
        __isset.canAltMelee = true;
        this._canAltMelee = value;
      }
    }

    public int CanAltRanged {
      get {
        return _canAltRanged;
      }
      set {
        __isset.canAltRanged = true;
        this._canAltRanged = value;
      }
    }

    public double Atk1DmgMult {
      get {
        return _atk1DmgMult;
      }
      set {
        __isset.atk1DmgMult = true;
        this._atk1DmgMult = value;
      }
    }

    public double Atk2DmgMult {
      get {
        return _atk2DmgMult;
      }
      set {
        __isset.atk2DmgMult = true;
        this._atk2DmgMult = value;
      }
    }

    public double Atk3DmgMult {
      get {
        return _atk3DmgMult;
      }
      set {
        __isset.atk3DmgMult = true;
        this._atk3DmgMult = value;
      }
    }

    /// <summary>
    /// Each target is three independent doubles, IDs 34 to 42 across the three attacks, rather than
    /// one composite value. A reader that receives only some coordinates leaves the others at their
    /// prior values.
    /// </summary>
    public double Atk1TargetX {
      get {
        return _atk1TargetX;
      }
      set {
        __isset.atk1TargetX = true;
        this._atk1TargetX = value;
      }
    }

    public double Atk1TargetY {
      get {
        return _atk1TargetY;
      }
      set {
        __isset.atk1TargetY = true;
        this._atk1TargetY = value;
      }
    }

    public double Atk1TargetZ {
      get {
        return _atk1TargetZ;
      }
      set {
        __isset.atk1TargetZ = true;
        this._atk1TargetZ = value;
      }
    }

    public double Atk2TargetX {
      get {
        return _atk2TargetX;
      }
      set {
        __isset.atk2TargetX = true;
        this._atk2TargetX = value;
      }
    }

    public double Atk2TargetY {
      get {
        return _atk2TargetY;
      }
      set {
        __isset.atk2TargetY = true;
        this._atk2TargetY = value;
      }
    }

    public double Atk2TargetZ {
      get {
        return _atk2TargetZ;
      }
      set {
        __isset.atk2TargetZ = true;
        this._atk2TargetZ = value;
      }
    }

    public double Atk3TargetX {
      get {
        return _atk3TargetX;
      }
      set {
        __isset.atk3TargetX = true;
        this._atk3TargetX = value;
      }
    }

    public double Atk3TargetY {
      get {
        return _atk3TargetY;
      }
      set {
        __isset.atk3TargetY = true;
        this._atk3TargetY = value;
      }
    }

    public double Atk3TargetZ {
      get {
        return _atk3TargetZ;
      }
      set {
        __isset.atk3TargetZ = true;
        this._atk3TargetZ = value;
      }
    }

    public double Atk1Time {
      get {
        return _atk1Time;
      }
      set {
        __isset.atk1Time = true;
        this._atk1Time = value;
      }
    }

    public double Atk2Time {
      get {
        return _atk2Time;
      }
      set {
        __isset.atk2Time = true;
        this._atk2Time = value;
      }
    }

    public double Atk3Time {
      get {
        return _atk3Time;
      }
      set {
        __isset.atk3Time = true;
        this._atk3Time = value;
      }
    }

    /// <summary>
    /// As with the other strings, a null trigger is omitted by Write even when flagged.
    /// </summary>
    public string Atk1Trigger {
      get {
        return _atk1Trigger;
      }
      set {
        __isset.atk1Trigger = true;
        this._atk1Trigger = value;
      }
    }

    public string Atk2Trigger {
      get {
        return _atk2Trigger;
      }
      set {
        __isset.atk2Trigger = true;
        this._atk2Trigger = value;
      }
    }

    public string Atk3Trigger {
      get {
        return _atk3Trigger;
      }
      set {
        __isset.atk3Trigger = true;
        this._atk3Trigger = value;
      }
    }

    /// <summary>
    /// Each bool mirrors the property of the same name. The setters and Read only ever set flags to
    /// true, never back to false, so clearing is left to the caller.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool characterId;
      public bool characterName;
      public bool characterReqId;
      public bool defaultArmorId;
      public bool defaultMeleeId;
      public bool defaultRangedId;
      public bool costItemId;
      public bool costCount;
      public bool hiddenWhileLocked;
      public bool asset;
      public bool turntableAsset;
      public bool portrait;
      public bool audioType;
      public bool bundleId;
      public bool portraitBundleId;
      public bool meleeCrit;
      public bool rangedCrit;
      public bool luck;
      public bool pickupRadius;
      public bool forwardSpeed;
      public bool lateralSpeed;
      public bool carSpeed;
      public bool carAcceleration;
      public bool obstacleBehavior;
      public bool dashDuration;
      public bool altToMeleeFactor;
      public bool altMeleeDamage;
      public bool altRangedDamage;
      public bool canAltMelee;
      public bool canAltRanged;
      public bool atk1DmgMult;
      public bool atk2DmgMult;
      public bool atk3DmgMult;
      public bool atk1TargetX;
      public bool atk1TargetY;
      public bool atk1TargetZ;
      public bool atk2TargetX;
      public bool atk2TargetY;
      public bool atk2TargetZ;
      public bool atk3TargetX;
      public bool atk3TargetY;
      public bool atk3TargetZ;
      public bool atk1Time;
      public bool atk2Time;
      public bool atk3Time;
      public bool atk1Trigger;
      public bool atk2Trigger;
      public bool atk3Trigger;
    }

    /// <summary>
    /// Handles each field header by ID until Stop and assigns values through the properties, which
    /// flags them. Nothing is reset first, so reading into an instance that already holds data
    /// merges. Example: an instance with Luck = 0.5 that reads a stream carrying only field 1 ends
    /// with both CharacterId and Luck set. Because fields are matched by ID, their order in the
    /// stream does not matter.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      TField field;
      // ReadStructBegin and ReadStructEnd bracket the loop; protocols that track nesting rely on
      // the two calls being paired.
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // Stop carries no ID or value, so the loop must exit before the switch. This is the loop's
        // only exit.
        if (field.Type == TType.Stop) { 
          break;
        }
        // IDs map one-to-one onto properties. If a case's ID or type changes here, Write must
        // change the same way, or round-tripped records lose that field.
        switch (field.ID)
        {
          case 1:
            // The type check guards against a peer that sends this ID with a different type.
            // Reading an I32 where something else was written would misalign the stream. Instead
            // the mismatched value is skipped, and the property stays unchanged and unflagged.
            if (field.Type == TType.I32) {
              CharacterId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // String cases, IDs 2, 10 to 13 and 46 to 48, use the same guard with TType.String.
            if (field.Type == TType.String) {
              CharacterName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              CharacterReqId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              DefaultArmorId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              DefaultMeleeId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              DefaultRangedId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              CostItemId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              CostCount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            // Field 9 is the only Bool field; any other type at ID 9 is skipped.
            if (field.Type == TType.Bool) {
              HiddenWhileLocked = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.String) {
              Asset = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.String) {
              TurntableAsset = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.String) {
              Portrait = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.String) {
              AudioType = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.I32) {
              BundleId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32) {
              PortraitBundleId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            // Double-typed IDs accept only TType.Double. A value sent as I32 for one of these IDs
            // is skipped, not converted, so the property keeps its previous value.
            if (field.Type == TType.Double) {
              MeleeCrit = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.Double) {
              RangedCrit = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.Double) {
              Luck = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.I32) {
              PickupRadius = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.I32) {
              ForwardSpeed = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.I32) {
              LateralSpeed = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.Double) {
              CarSpeed = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == TType.Double) {
              CarAcceleration = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.I32) {
              ObstacleBehavior = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.Double) {
              DashDuration = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == TType.Double) {
              AltToMeleeFactor = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 27:
            if (field.Type == TType.Double) {
              AltMeleeDamage = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 28:
            if (field.Type == TType.Double) {
              AltRangedDamage = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 29:
            if (field.Type == TType.I32) {
              CanAltMelee = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == TType.I32) {
              CanAltRanged = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 31:
            if (field.Type == TType.Double) {
              Atk1DmgMult = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 32:
            if (field.Type == TType.Double) {
              Atk2DmgMult = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 33:
            if (field.Type == TType.Double) {
              Atk3DmgMult = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 34:
            if (field.Type == TType.Double) {
              Atk1TargetX = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 35:
            if (field.Type == TType.Double) {
              Atk1TargetY = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 36:
            if (field.Type == TType.Double) {
              Atk1TargetZ = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 37:
            if (field.Type == TType.Double) {
              Atk2TargetX = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 38:
            if (field.Type == TType.Double) {
              Atk2TargetY = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 39:
            if (field.Type == TType.Double) {
              Atk2TargetZ = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 40:
            if (field.Type == TType.Double) {
              Atk3TargetX = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 41:
            if (field.Type == TType.Double) {
              Atk3TargetY = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 42:
            if (field.Type == TType.Double) {
              Atk3TargetZ = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 43:
            if (field.Type == TType.Double) {
              Atk1Time = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 44:
            if (field.Type == TType.Double) {
              Atk2Time = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 45:
            if (field.Type == TType.Double) {
              Atk3Time = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 46:
            if (field.Type == TType.String) {
              Atk1Trigger = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 47:
            if (field.Type == TType.String) {
              Atk2Trigger = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 48:
            if (field.Type == TType.String) {
              Atk3Trigger = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs outside 1 to 48 are skipped according to their wire type, so the fields after them
          // are still read from the right position.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Runs after every handled or skipped field, keeping each ReadFieldBegin paired with its
        // end call.
        iprot.ReadFieldEnd();
      }
      // At this point every field that arrived with the expected type is flagged. Skipped or
      // absent fields are neither changed nor flagged.
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits flagged fields in ascending ID order, then the Stop marker. Primitive fields depend
    /// only on their flag; the eight string fields also need a non-null value. Example: with only
    /// CharacterId = 7 and Luck = 0.25 assigned, the output holds field 1 (I32 7), field 18 (Double
    /// 0.25), then Stop.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Character");
      oprot.WriteStructBegin(struc);
      // One TField is reused. Name, type and ID are all overwritten before each WriteFieldBegin,
      // so nothing carries over from the previous field.
      TField field = new TField();
      // Only the flag is checked for integer, bool and double fields, because they have no null
      // state.
      if (__isset.characterId) {
        field.Name = "characterId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CharacterId);
        oprot.WriteFieldEnd();
      }
      // Both checks matter. The flag lets a caller suppress a non-null name by clearing it, and
      // the null check keeps a flagged null out of WriteString.
      if (CharacterName != null && __isset.characterName) {
        field.Name = "characterName";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CharacterName);
        oprot.WriteFieldEnd();
      }
      if (__isset.characterReqId) {
        field.Name = "characterReqId";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CharacterReqId);
        oprot.WriteFieldEnd();
      }
      if (__isset.defaultArmorId) {
        field.Name = "defaultArmorId";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DefaultArmorId);
        oprot.WriteFieldEnd();
      }
      if (__isset.defaultMeleeId) {
        field.Name = "defaultMeleeId";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DefaultMeleeId);
        oprot.WriteFieldEnd();
      }
      if (__isset.defaultRangedId) {
        field.Name = "defaultRangedId";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DefaultRangedId);
        oprot.WriteFieldEnd();
      }
      if (__isset.costItemId) {
        field.Name = "costItemId";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CostItemId);
        oprot.WriteFieldEnd();
      }
      if (__isset.costCount) {
        field.Name = "costCount";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CostCount);
        oprot.WriteFieldEnd();
      }
      // Sent whenever flagged, even when false, so the reader's flag distinguishes an explicit
      // false from an absent field.
      if (__isset.hiddenWhileLocked) {
        field.Name = "hiddenWhileLocked";
        field.Type = TType.Bool;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(HiddenWhileLocked);
        oprot.WriteFieldEnd();
      }
      // Asset and the other strings up to ID 13 follow the same flag-and-non-null rule as field 2.
      if (Asset != null && __isset.asset) {
        field.Name = "asset";
        field.Type = TType.String;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Asset);
        oprot.WriteFieldEnd();
      }
      if (TurntableAsset != null && __isset.turntableAsset) {
        field.Name = "turntableAsset";
        field.Type = TType.String;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(TurntableAsset);
        oprot.WriteFieldEnd();
      }
      if (Portrait != null && __isset.portrait) {
        field.Name = "portrait";
        field.Type = TType.String;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Portrait);
        oprot.WriteFieldEnd();
      }
      if (AudioType != null && __isset.audioType) {
        field.Name = "audioType";
        field.Type = TType.String;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(AudioType);
        oprot.WriteFieldEnd();
      }
      if (__isset.bundleId) {
        field.Name = "bundleId";
        field.Type = TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BundleId);
        oprot.WriteFieldEnd();
      }
      if (__isset.portraitBundleId) {
        field.Name = "portraitBundleId";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PortraitBundleId);
        oprot.WriteFieldEnd();
      }
      // The wire type written here must equal the type Read expects for the same ID, or the reader
      // skips the value.
      if (__isset.meleeCrit) {
        field.Name = "meleeCrit";
        field.Type = TType.Double;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(MeleeCrit);
        oprot.WriteFieldEnd();
      }
      if (__isset.rangedCrit) {
        field.Name = "rangedCrit";
        field.Type = TType.Double;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(RangedCrit);
        oprot.WriteFieldEnd();
      }
      if (__isset.luck) {
        field.Name = "luck";
        field.Type = TType.Double;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Luck);
        oprot.WriteFieldEnd();
      }
      if (__isset.pickupRadius) {
        field.Name = "pickupRadius";
        field.Type = TType.I32;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PickupRadius);
        oprot.WriteFieldEnd();
      }
      if (__isset.forwardSpeed) {
        field.Name = "forwardSpeed";
        field.Type = TType.I32;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ForwardSpeed);
        oprot.WriteFieldEnd();
      }
      if (__isset.lateralSpeed) {
        field.Name = "lateralSpeed";
        field.Type = TType.I32;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(LateralSpeed);
        oprot.WriteFieldEnd();
      }
      // CarSpeed and CarAcceleration are written as Double while the neighbouring speeds are I32.
      // The type per ID is fixed on both sides.
      if (__isset.carSpeed) {
        field.Name = "carSpeed";
        field.Type = TType.Double;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(CarSpeed);
        oprot.WriteFieldEnd();
      }
      if (__isset.carAcceleration) {
        field.Name = "carAcceleration";
        field.Type = TType.Double;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(CarAcceleration);
        oprot.WriteFieldEnd();
      }
      if (__isset.obstacleBehavior) {
        field.Name = "obstacleBehavior";
        field.Type = TType.I32;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ObstacleBehavior);
        oprot.WriteFieldEnd();
      }
      if (__isset.dashDuration) {
        field.Name = "dashDuration";
        field.Type = TType.Double;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(DashDuration);
        oprot.WriteFieldEnd();
      }
      if (__isset.altToMeleeFactor) {
        field.Name = "altToMeleeFactor";
        field.Type = TType.Double;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(AltToMeleeFactor);
        oprot.WriteFieldEnd();
      }
      if (__isset.altMeleeDamage) {
        field.Name = "altMeleeDamage";
        field.Type = TType.Double;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(AltMeleeDamage);
        oprot.WriteFieldEnd();
      }
      if (__isset.altRangedDamage) {
        field.Name = "altRangedDamage";
        field.Type = TType.Double;
        field.ID = 28;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(AltRangedDamage);
        oprot.WriteFieldEnd();
      }
      // CanAltMelee and CanAltRanged go out as I32, matching Read's cases 29 and 30.
      if (__isset.canAltMelee) {
        field.Name = "canAltMelee";
        field.Type = TType.I32;
        field.ID = 29;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CanAltMelee);
        oprot.WriteFieldEnd();
      }
      if (__isset.canAltRanged) {
        field.Name = "canAltRanged";
        field.Type = TType.I32;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CanAltRanged);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk1DmgMult) {
        field.Name = "atk1DmgMult";
        field.Type = TType.Double;
        field.ID = 31;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk1DmgMult);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk2DmgMult) {
        field.Name = "atk2DmgMult";
        field.Type = TType.Double;
        field.ID = 32;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk2DmgMult);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk3DmgMult) {
        field.Name = "atk3DmgMult";
        field.Type = TType.Double;
        field.ID = 33;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk3DmgMult);
        oprot.WriteFieldEnd();
      }
      // Each coordinate is its own field. Clearing __isset.atk1TargetY, for example, sends X and Z
      // for attack 1 without Y.
      if (__isset.atk1TargetX) {
        field.Name = "atk1TargetX";
        field.Type = TType.Double;
        field.ID = 34;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk1TargetX);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk1TargetY) {
        field.Name = "atk1TargetY";
        field.Type = TType.Double;
        field.ID = 35;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk1TargetY);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk1TargetZ) {
        field.Name = "atk1TargetZ";
        field.Type = TType.Double;
        field.ID = 36;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk1TargetZ);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk2TargetX) {
        field.Name = "atk2TargetX";
        field.Type = TType.Double;
        field.ID = 37;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk2TargetX);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk2TargetY) {
        field.Name = "atk2TargetY";
        field.Type = TType.Double;
        field.ID = 38;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk2TargetY);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk2TargetZ) {
        field.Name = "atk2TargetZ";
        field.Type = TType.Double;
        field.ID = 39;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk2TargetZ);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk3TargetX) {
        field.Name = "atk3TargetX";
        field.Type = TType.Double;
        field.ID = 40;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk3TargetX);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk3TargetY) {
        field.Name = "atk3TargetY";
        field.Type = TType.Double;
        field.ID = 41;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk3TargetY);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk3TargetZ) {
        field.Name = "atk3TargetZ";
        field.Type = TType.Double;
        field.ID = 42;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk3TargetZ);
        oprot.WriteFieldEnd();
      }
      // The three times use IDs 43 to 45 and are written in ID order, though Read does not depend
      // on that order.
      if (__isset.atk1Time) {
        field.Name = "atk1Time";
        field.Type = TType.Double;
        field.ID = 43;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk1Time);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk2Time) {
        field.Name = "atk2Time";
        field.Type = TType.Double;
        field.ID = 44;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk2Time);
        oprot.WriteFieldEnd();
      }
      if (__isset.atk3Time) {
        field.Name = "atk3Time";
        field.Type = TType.Double;
        field.ID = 45;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Atk3Time);
        oprot.WriteFieldEnd();
      }
      if (Atk1Trigger != null && __isset.atk1Trigger) {
        field.Name = "atk1Trigger";
        field.Type = TType.String;
        field.ID = 46;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Atk1Trigger);
        oprot.WriteFieldEnd();
      }
      if (Atk2Trigger != null && __isset.atk2Trigger) {
        field.Name = "atk2Trigger";
        field.Type = TType.String;
        field.ID = 47;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Atk2Trigger);
        oprot.WriteFieldEnd();
      }
      if (Atk3Trigger != null && __isset.atk3Trigger) {
        field.Name = "atk3Trigger";
        field.Type = TType.String;
        field.ID = 48;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Atk3Trigger);
        oprot.WriteFieldEnd();
      }
      // Written even when no field was flagged, because it is what ends Read's loop on the
      // receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists all forty-eight values in ID order regardless of flags, so unset and default-valued
    /// fields look the same here.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Character(");
      __sb.Append("CharacterId: ");
      __sb.Append(CharacterId);
      __sb.Append(",CharacterName: ");
      // Appending a null string adds nothing, so a null name prints as "CharacterName: ," with no
      // placeholder; the same applies to the other strings.
      __sb.Append(CharacterName);
      __sb.Append(",CharacterReqId: ");
      __sb.Append(CharacterReqId);
      __sb.Append(",DefaultArmorId: ");
      __sb.Append(DefaultArmorId);
      __sb.Append(",DefaultMeleeId: ");
      __sb.Append(DefaultMeleeId);
      __sb.Append(",DefaultRangedId: ");
      __sb.Append(DefaultRangedId);
      __sb.Append(",CostItemId: ");
      __sb.Append(CostItemId);
      __sb.Append(",CostCount: ");
      __sb.Append(CostCount);
      __sb.Append(",HiddenWhileLocked: ");
      // A bool is appended as True or False.
      __sb.Append(HiddenWhileLocked);
      __sb.Append(",Asset: ");
      __sb.Append(Asset);
      __sb.Append(",TurntableAsset: ");
      __sb.Append(TurntableAsset);
      __sb.Append(",Portrait: ");
      __sb.Append(Portrait);
      __sb.Append(",AudioType: ");
      __sb.Append(AudioType);
      __sb.Append(",BundleId: ");
      __sb.Append(BundleId);
      __sb.Append(",PortraitBundleId: ");
      __sb.Append(PortraitBundleId);
      __sb.Append(",MeleeCrit: ");
      // StringBuilder.Append(double) formats with the current culture, so the decimal separator
      // can differ between systems and this text is not culture-independent.
      __sb.Append(MeleeCrit);
      __sb.Append(",RangedCrit: ");
      __sb.Append(RangedCrit);
      __sb.Append(",Luck: ");
      __sb.Append(Luck);
      __sb.Append(",PickupRadius: ");
      __sb.Append(PickupRadius);
      __sb.Append(",ForwardSpeed: ");
      __sb.Append(ForwardSpeed);
      __sb.Append(",LateralSpeed: ");
      __sb.Append(LateralSpeed);
      __sb.Append(",CarSpeed: ");
      __sb.Append(CarSpeed);
      __sb.Append(",CarAcceleration: ");
      __sb.Append(CarAcceleration);
      __sb.Append(",ObstacleBehavior: ");
      __sb.Append(ObstacleBehavior);
      __sb.Append(",DashDuration: ");
      __sb.Append(DashDuration);
      __sb.Append(",AltToMeleeFactor: ");
      __sb.Append(AltToMeleeFactor);
      __sb.Append(",AltMeleeDamage: ");
      __sb.Append(AltMeleeDamage);
      __sb.Append(",AltRangedDamage: ");
      __sb.Append(AltRangedDamage);
      __sb.Append(",CanAltMelee: ");
      __sb.Append(CanAltMelee);
      __sb.Append(",CanAltRanged: ");
      __sb.Append(CanAltRanged);
      __sb.Append(",Atk1DmgMult: ");
      __sb.Append(Atk1DmgMult);
      __sb.Append(",Atk2DmgMult: ");
      __sb.Append(Atk2DmgMult);
      __sb.Append(",Atk3DmgMult: ");
      __sb.Append(Atk3DmgMult);
      __sb.Append(",Atk1TargetX: ");
      __sb.Append(Atk1TargetX);
      __sb.Append(",Atk1TargetY: ");
      __sb.Append(Atk1TargetY);
      __sb.Append(",Atk1TargetZ: ");
      __sb.Append(Atk1TargetZ);
      __sb.Append(",Atk2TargetX: ");
      __sb.Append(Atk2TargetX);
      __sb.Append(",Atk2TargetY: ");
      __sb.Append(Atk2TargetY);
      __sb.Append(",Atk2TargetZ: ");
      __sb.Append(Atk2TargetZ);
      __sb.Append(",Atk3TargetX: ");
      __sb.Append(Atk3TargetX);
      __sb.Append(",Atk3TargetY: ");
      __sb.Append(Atk3TargetY);
      __sb.Append(",Atk3TargetZ: ");
      __sb.Append(Atk3TargetZ);
      __sb.Append(",Atk1Time: ");
      __sb.Append(Atk1Time);
      __sb.Append(",Atk2Time: ");
      __sb.Append(Atk2Time);
      __sb.Append(",Atk3Time: ");
      __sb.Append(Atk3Time);
      __sb.Append(",Atk1Trigger: ");
      __sb.Append(Atk1Trigger);
      __sb.Append(",Atk2Trigger: ");
      __sb.Append(Atk2Trigger);
      __sb.Append(",Atk3Trigger: ");
      __sb.Append(Atk3Trigger);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
