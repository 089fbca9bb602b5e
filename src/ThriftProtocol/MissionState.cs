/*
 * Holds one mission's progress, an id and a star count, as a Thrift struct that reads and writes
 * itself over any TProtocol. Setting either property also marks it in __isset, and Write sends
 * only marked fields. Read assigns through the properties, so after decoding, the flags show which
 * fields arrived.
 */
namespace ThriftProtocol {
  using System;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class MissionState : TAbstractBase, TBase {
    private int _missionId;
    private int _stars;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool missionId;
      public bool stars;
    }

    public MissionState() {
    }

    public int MissionId {
      get {
        return _missionId;
      }
      set {
        // Marking the field here is what makes Write include it; assigning 0 still counts as set.
        __isset.missionId = true;
        this._missionId = value;
      }
    }

    public int Stars {
      get {
        return _stars;
      }
      set {
        __isset.stars = true;
        this._stars = value;
      }
    }

    public Isset __isset;

    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // Fields are matched by numeric id, so they may arrive in any order or be absent.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              MissionId = iprot.ReadI32();
            } else { 
              // A known id with the wrong wire type is skipped, leaving the property and its flag
              // unchanged.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Stars = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("MissionState");
      oprot.WriteStructBegin(struc);
      // One TField is reused; each block overwrites Name, Type and ID before writing.
      TField field = new TField();
      if (__isset.missionId) {
        field.Name = "missionId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MissionId);
        oprot.WriteFieldEnd();
      }
      if (__isset.stars) {
        field.Name = "stars";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Stars);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends Read's loop on the receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Both values are printed whatever the isset flags say, so an unset field shows as 0.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("MissionState(");
      __sb.Append("MissionId: ");
      __sb.Append(MissionId);
      __sb.Append(",Stars: ");
      __sb.Append(Stars);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
