/*
 * Holds a user profile, two integer counters, two boolean flags and three ObjectiveReward structs,
 * and converts them to and from a Thrift protocol stream. Each property setter also raises the
 * matching flag in the public __isset struct. Write emits a field only when its flag is raised,
 * and for struct fields only when the value is also non-null, so a property never assigned is left
 * out of the output. Read walks fields by numeric ID until a Stop marker and assigns them through
 * the setters, so every decoded field is flagged as well. ToString prints every field whatever its
 * flag.
 */
namespace ThriftProtocol.Mission {
  using System;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class MissionFinishResponse : TAbstractBase, TBase {
    /// <summary>
    /// Backing fields are reached through the properties so that each assignment also records the
    /// field as set; unset ints and bools keep their defaults of 0 and false.
    /// </summary>
    private UserProfile _userProfile;
    private int _xpGained;
    private bool _levelUp;
    private bool _missionSuccess;
    private int _softCurrencyGained;
    private ObjectiveReward _objectiveReward;
    private ObjectiveReward _missionReward;
    private ObjectiveReward _mapReward;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool userProfile;
      public bool xpGained;
      public bool levelUp;
      public bool missionSuccess;
      public bool softCurrencyGained;
      public bool objectiveReward;
      public bool missionReward;
      public bool mapReward;
    }

    public MissionFinishResponse() {
    }

    public UserProfile UserProfile {
      get {
        return _userProfile;
      }
      set {
        // The flag is raised even when value is null, which is why Write also checks for null on
        // struct fields.
        __isset.userProfile = true;
        this._userProfile = value;
      }
    }

    public int XpGained {
      get {
        return _xpGained;
      }
      set {
        __isset.xpGained = true;
        this._xpGained = value;
      }
    }

    public bool LevelUp {
      get {
        return _levelUp;
      }
      set {
        __isset.levelUp = true;
        this._levelUp = value;
      }
    }

    public bool MissionSuccess {
      get {
        return _missionSuccess;
      }
      set {
        __isset.missionSuccess = true;
        this._missionSuccess = value;
      }
    }

    public int SoftCurrencyGained {
      get {
        return _softCurrencyGained;
      }
      set {
        __isset.softCurrencyGained = true;
        this._softCurrencyGained = value;
      }
    }

    public ObjectiveReward ObjectiveReward {
      get {
        return _objectiveReward;
      }
      set {
        __isset.objectiveReward = true;
        this._objectiveReward = value;
      }
    }

    public ObjectiveReward MissionReward {
      get {
        return _missionReward;
      }
      set {
        __isset.missionReward = true;
        this._missionReward = value;
      }
    }

    public ObjectiveReward MapReward {
      get {
        return _mapReward;
      }
      set {
        __isset.mapReward = true;
        this._mapReward = value;
      }
    }

    /// <summary>
    /// Public and mutable, so callers can clear a flag to drop a field from Write, or raise one
    /// without assigning, which writes 0 or false for scalar fields.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Neither fields nor flags are reset first, so on a reused instance any field missing from the
    /// input keeps its earlier value and flag.
    /// </summary>
    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // The Stop marker written by Write's WriteFieldStop is the only way this loop ends.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Struct) {
              // A fresh instance is assigned before reading, so the setter flags the field and the
              // nested Read fills it from the same protocol.
              UserProfile = new UserProfile();
              UserProfile.Read(iprot);
            } else { 
              // A known ID with an unexpected wire type is skipped instead of raising an error,
              // which keeps the stream aligned for the next field.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              XpGained = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Bool) {
              LevelUp = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Bool) {
              MissionSuccess = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              SoftCurrencyGained = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              ObjectiveReward = new ObjectiveReward();
              ObjectiveReward.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Struct) {
              MissionReward = new ObjectiveReward();
              MissionReward.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Struct) {
              MapReward = new ObjectiveReward();
              MapReward.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped whole, so input carrying extra fields still decodes.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called after every field, including skipped ones, to match each ReadFieldBegin.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Fields are written in ID order 1 to 8, reusing one TField whose name, type and ID are
    /// overwritten before each field.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("MissionFinishResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Both checks are needed: a raised flag with a null value would otherwise call Write on
      // null, and a non-null value never set through the property stays unwritten.
      if (UserProfile != null && __isset.userProfile) {
        field.Name = "userProfile";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        UserProfile.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // Scalars depend on the flag alone; for example, XpGained never assigned writes nothing,
      // while XpGained = 0 writes field 2 with value 0.
      if (__isset.xpGained) {
        field.Name = "xpGained";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(XpGained);
        oprot.WriteFieldEnd();
      }
      if (__isset.levelUp) {
        field.Name = "levelUp";
        field.Type = TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(LevelUp);
        oprot.WriteFieldEnd();
      }
      if (__isset.missionSuccess) {
        field.Name = "missionSuccess";
        field.Type = TType.Bool;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(MissionSuccess);
        oprot.WriteFieldEnd();
      }
      if (__isset.softCurrencyGained) {
        field.Name = "softCurrencyGained";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SoftCurrencyGained);
        oprot.WriteFieldEnd();
      }
      if (ObjectiveReward != null && __isset.objectiveReward) {
        field.Name = "objectiveReward";
        field.Type = TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        ObjectiveReward.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (MissionReward != null && __isset.missionReward) {
        field.Name = "missionReward";
        field.Type = TType.Struct;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        MissionReward.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (MapReward != null && __isset.mapReward) {
        field.Name = "mapReward";
        field.Type = TType.Struct;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        MapReward.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // Marks the end of the struct so that a reader's field loop can stop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Flags are ignored here, so an unset XpGained and one set to 0 both print as 0.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("MissionFinishResponse(");
      __sb.Append("UserProfile: ");
      __sb.Append(UserProfile== null ? "<null>" : UserProfile.ToString());
      __sb.Append(",XpGained: ");
      __sb.Append(XpGained);
      __sb.Append(",LevelUp: ");
      __sb.Append(LevelUp);
      __sb.Append(",MissionSuccess: ");
      __sb.Append(MissionSuccess);
      __sb.Append(",SoftCurrencyGained: ");
      __sb.Append(SoftCurrencyGained);
      __sb.Append(",ObjectiveReward: ");
      __sb.Append(ObjectiveReward== null ? "<null>" : ObjectiveReward.ToString());
      __sb.Append(",MissionReward: ");
      __sb.Append(MissionReward== null ? "<null>" : MissionReward.ToString());
      __sb.Append(",MapReward: ");
      __sb.Append(MapReward== null ? "<null>" : MapReward.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
