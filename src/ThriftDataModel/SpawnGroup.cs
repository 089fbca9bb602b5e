/*
 * Holds a pair of integers, a group ID and an enemy ID, and serialises them over a Thrift
 * protocol. Setters flag each field in __isset. Read assigns through them, and Write emits a field
 * only when its flag is true.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftDataModel
{
  [Serializable]
  public class SpawnGroup : TAbstractBase, TBase
  {
    private int _groupId;
    private int _enemyId;

    /// <summary>
    /// This distinguishes a field set to 0 from one never set, since both getters return 0.
    /// </summary>
    public Isset __isset;

    public SpawnGroup(){
    }

    public int GroupId {
      get {
        return _groupId;
      }
      set {
        __isset.groupId = true;
        this._groupId = value;
      }
    }

    public int EnemyId {
      get {
        return _enemyId;
      }
      set {
        __isset.enemyId = true;
        this._enemyId = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool groupId;
      public bool enemyId;
    }

    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Reading continues field by field until Stop. A duplicate ID overwrites the earlier
        // value.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              GroupId = iprot.ReadI32();
            } else { 
              // A mistyped field 1 is skipped, leaving GroupId and its flag unchanged.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              EnemyId = iprot.ReadI32();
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
      TStruct struc = new TStruct("SpawnGroup");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // For example, with only GroupId = 2 set, one field (ID 1) is written, followed by the stop
      // marker.
      if (__isset.groupId) {
        field.Name = "groupId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GroupId);
        oprot.WriteFieldEnd();
      }
      if (__isset.enemyId) {
        field.Name = "enemyId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EnemyId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints values regardless of flags. For example, new SpawnGroup { GroupId = 2 } gives
    /// "SpawnGroup(GroupId: 2,EnemyId: 0)".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("SpawnGroup(");
      __sb.Append("GroupId: ");
      __sb.Append(GroupId);
      __sb.Append(",EnemyId: ");
      __sb.Append(EnemyId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
