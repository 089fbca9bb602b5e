/*
 * Models a mission record of fifteen fields, fourteen 32-bit integers and one environment name
 * string, and moves it across a Thrift protocol. Each property setter raises its own flag in
 * __isset, and that flag decides whether Write sends the field. Read walks the incoming fields by
 * numeric ID from 1 to 15 and stores them through the same setters, so a read instance writes back
 * the fields it received. No field is required: a struct with no fields reads as an instance with
 * all flags false, and such an instance writes only the stop marker.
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
  /// Marked Serializable, as is Isset, so .NET serialization of an instance carries the flags along
  /// with the values.
  /// </summary>
  [Serializable]
  public class Mission : TAbstractBase, TBase
  {
    private int _missionId;
    private int _mapId;
    private int _unlockedBy;
    private int _waveSetId;
    private int _characterReqId;
    private int _energonReq;
    private string _environmentName;
    private int _envTransitionId;
    /// <summary>
    /// Blue, green and red are plain ints: any 32-bit value, negative included, passes through Read
    /// and Write unchanged.
    /// </summary>
    private int _blueValue;
    private int _greenValue;
    private int _redValue;
    private int _objectiveId1;
    private int _objectiveId2;
    private int _objectiveId3;
    private int _bufferTime;

    /// <summary>
    /// A public field of struct type, so obj.__isset.bufferTime = false changes this instance's
    /// flag directly and drops BufferTime from the next Write without touching the value.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Leaves every value at its default and every flag false; properties must be assigned
    /// afterwards for Write to send anything.
    /// </summary>
    public Mission(){
    }

    public int MissionId {
      get {
        return _missionId;
      }
      // Setting the flag before storing means even MissionId = 0 counts as present and is written
      // as field 1.
      set {
        __isset.missionId = true;
        this._missionId = value;
      }
    }

    public int MapId {
      get {
        return _mapId;
      }
      set {
        __isset.mapId = true;
        this._mapId = value;
      }
    }

    public int UnlockedBy {
      get {
        return _unlockedBy;
      }
      set {
        __isset.unlockedBy = true;
        this._unlockedBy = value;
      }
    }

    public int WaveSetId {
      get {
        return _waveSetId;
      }
      set {
        __isset.waveSetId = true;
        this._waveSetId = value;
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

    public int EnergonReq {
      get {
        return _energonReq;
      }
      set {
        __isset.energonReq = true;
        this._energonReq = value;
      }
    }

    /// <summary>
    /// The one string field; Write also requires it to be non-null, so a flagged null is omitted.
    /// </summary>
    public string EnvironmentName {
      get {
        return _environmentName;
      }
      set {
        __isset.environmentName = true;
        this._environmentName = value;
      }
    }

    public int EnvTransitionId {
      get {
        return _envTransitionId;
      }
      set {
        __isset.envTransitionId = true;
        this._envTransitionId = value;
      }
    }

    public int BlueValue {
      get {
        return _blueValue;
      }
      set {
        __isset.blueValue = true;
        this._blueValue = value;
      }
    }

    public int GreenValue {
      get {
        return _greenValue;
      }
      set {
        __isset.greenValue = true;
        this._greenValue = value;
      }
    }

    public int RedValue {
      get {
        return _redValue;
      }
      set {
        __isset.redValue = true;
        this._redValue = value;
      }
    }

    public int ObjectiveId1 {
      get {
        return _objectiveId1;
      }
      set {
        __isset.objectiveId1 = true;
        this._objectiveId1 = value;
      }
    }

    public int ObjectiveId2 {
      get {
        return _objectiveId2;
      }
      set {
        __isset.objectiveId2 = true;
        this._objectiveId2 = value;
      }
    }

    public int ObjectiveId3 {
      get {
        return _objectiveId3;
      }
      set {
        __isset.objectiveId3 = true;
        this._objectiveId3 = value;
      }
    }

    public int BufferTime {
      get {
        return _bufferTime;
      }
      set {
        __isset.bufferTime = true;
        this._bufferTime = value;
      }
    }

    /// <summary>
    /// Fifteen flags, one per property and named after it; all start false.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool missionId;
      public bool mapId;
      public bool unlockedBy;
      public bool waveSetId;
      public bool characterReqId;
      public bool energonReq;
      public bool environmentName;
      public bool envTransitionId;
      public bool blueValue;
      public bool greenValue;
      public bool redValue;
      public bool objectiveId1;
      public bool objectiveId2;
      public bool objectiveId3;
      public bool bufferTime;
    }

    /// <summary>
    /// Fills properties from a Thrift struct by looping over field headers until Stop. IDs 1 to 6
    /// and 8 to 15 take an I32, and ID 7 takes a string; a mismatched type or an unknown ID is
    /// skipped. Read never clears anything, so calling it on a reused instance merges the new
    /// fields over the old ones.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // The Stop header ends the struct; no ReadFieldEnd is paired with it.
        if (field.Type == TType.Stop) { 
          break;
        }
        // Example: a stream holding ID 2 as I32 42 and then ID 7 as I32 9 sets MapId to 42 and
        // flags it, while ID 7 is skipped, leaving EnvironmentName null and unflagged.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              MissionId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              MapId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              UnlockedBy = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              WaveSetId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              CharacterReqId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              EnergonReq = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            // Only a String header fills EnvironmentName; a field 7 of any other type is skipped.
            if (field.Type == TType.String) {
              EnvironmentName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              EnvTransitionId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              BlueValue = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              GreenValue = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              RedValue = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32) {
              ObjectiveId1 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I32) {
              ObjectiveId2 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.I32) {
              ObjectiveId3 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32) {
              BufferTime = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs outside 1 to 15 are skipped by their wire type, so extra fields do not stop the
          // rest from loading.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called after every field, skipped or not, so begin and end stay balanced for the
        // protocol.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes a struct named Mission with each flagged field in ascending ID order, then the stop
    /// marker Read looks for. Values are sent as they are, with no check beyond the null test on
    /// EnvironmentName.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Mission");
      oprot.WriteStructBegin(struc);
      // A single TField is reused; each block overwrites its name, type and ID, so one block's
      // header never leaks into the next.
      TField field = new TField();
      // Example: after new Mission { MissionId = 3, BufferTime = 60 }, only fields 1 and 15 are
      // written, because the other thirteen flags are false.
      if (__isset.missionId) {
        field.Name = "missionId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MissionId);
        oprot.WriteFieldEnd();
      }
      if (__isset.mapId) {
        field.Name = "mapId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MapId);
        oprot.WriteFieldEnd();
      }
      if (__isset.unlockedBy) {
        field.Name = "unlockedBy";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(UnlockedBy);
        oprot.WriteFieldEnd();
      }
      if (__isset.waveSetId) {
        field.Name = "waveSetId";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(WaveSetId);
        oprot.WriteFieldEnd();
      }
      if (__isset.characterReqId) {
        field.Name = "characterReqId";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CharacterReqId);
        oprot.WriteFieldEnd();
      }
      if (__isset.energonReq) {
        field.Name = "energonReq";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EnergonReq);
        oprot.WriteFieldEnd();
      }
      // Example: EnvironmentName = null raises environmentName, yet this test fails, so field 7 is
      // absent from the output and a reader leaves its own value untouched.
      if (EnvironmentName != null && __isset.environmentName) {
        field.Name = "environmentName";
        field.Type = TType.String;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(EnvironmentName);
        oprot.WriteFieldEnd();
      }
      if (__isset.envTransitionId) {
        field.Name = "envTransitionId";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EnvTransitionId);
        oprot.WriteFieldEnd();
      }
      if (__isset.blueValue) {
        field.Name = "blueValue";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BlueValue);
        oprot.WriteFieldEnd();
      }
      if (__isset.greenValue) {
        field.Name = "greenValue";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GreenValue);
        oprot.WriteFieldEnd();
      }
      if (__isset.redValue) {
        field.Name = "redValue";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RedValue);
        oprot.WriteFieldEnd();
      }
      if (__isset.objectiveId1) {
        field.Name = "objectiveId1";
        field.Type = TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ObjectiveId1);
        oprot.WriteFieldEnd();
      }
      if (__isset.objectiveId2) {
        field.Name = "objectiveId2";
        field.Type = TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ObjectiveId2);
        oprot.WriteFieldEnd();
      }
      if (__isset.objectiveId3) {
        field.Name = "objectiveId3";
        field.Type = TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ObjectiveId3);
        oprot.WriteFieldEnd();
      }
      if (__isset.bufferTime) {
        field.Name = "bufferTime";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BufferTime);
        oprot.WriteFieldEnd();
      }
      // Read's loop ends only at this marker, so it must follow the last field.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists all fifteen values in field order regardless of their flags, so an unset int shows as
    /// 0 and an unset or null EnvironmentName shows as nothing after its label.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Mission(");
      __sb.Append("MissionId: ");
      __sb.Append(MissionId);
      __sb.Append(",MapId: ");
      __sb.Append(MapId);
      __sb.Append(",UnlockedBy: ");
      __sb.Append(UnlockedBy);
      __sb.Append(",WaveSetId: ");
      __sb.Append(WaveSetId);
      __sb.Append(",CharacterReqId: ");
      __sb.Append(CharacterReqId);
      __sb.Append(",EnergonReq: ");
      __sb.Append(EnergonReq);
      __sb.Append(",EnvironmentName: ");
      __sb.Append(EnvironmentName);
      __sb.Append(",EnvTransitionId: ");
      __sb.Append(EnvTransitionId);
      __sb.Append(",BlueValue: ");
      __sb.Append(BlueValue);
      __sb.Append(",GreenValue: ");
      __sb.Append(GreenValue);
      __sb.Append(",RedValue: ");
      __sb.Append(RedValue);
      __sb.Append(",ObjectiveId1: ");
      __sb.Append(ObjectiveId1);
      __sb.Append(",ObjectiveId2: ");
      __sb.Append(ObjectiveId2);
      __sb.Append(",ObjectiveId3: ");
      __sb.Append(ObjectiveId3);
      __sb.Append(",BufferTime: ");
      __sb.Append(BufferTime);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
