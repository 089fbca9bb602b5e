/*
 * Holds three integer fields, Group1 to Group3, and serialises them over a Thrift protocol under
 * IDs 1 to 3. Setters flag fields in __isset. Read assigns through them, and Write emits only
 * flagged fields, in ID order. Because the fields are plain ints, only the flags show whether a 0
 * was set or never assigned.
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
  public class Wave : TAbstractBase, TBase
  {
    private int _group1;
    private int _group2;
    private int _group3;

    /// <summary>
    /// All three flags start false, and only the setters raise them.
    /// </summary>
    public Isset __isset;

    public Wave(){
    }

    public int Group1 {
      get {
        return _group1;
      }
      set {
        __isset.group1 = true;
        this._group1 = value;
      }
    }

    public int Group2 {
      get {
        return _group2;
      }
      set {
        __isset.group2 = true;
        this._group2 = value;
      }
    }

    public int Group3 {
      get {
        return _group3;
      }
      set {
        __isset.group3 = true;
        this._group3 = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool group1;
      public bool group2;
      public bool group3;
    }

    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Reading loops until Stop. Fields can arrive in any order, and a duplicate ID replaces
        // the earlier value.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              Group1 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Group2 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // A mistyped field 3 is skipped, leaving Group3 at 0 and unflagged if it was not set
            // before.
            if (field.Type == TType.I32) {
              Group3 = iprot.ReadI32();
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
      TStruct struc = new TStruct("Wave");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // For example, with Group1 = 4 and Group3 = 9 set, IDs 1 and 3 are written, ID 2 is omitted,
      // then the stop marker follows.
      if (__isset.group1) {
        field.Name = "group1";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Group1);
        oprot.WriteFieldEnd();
      }
      if (__isset.group2) {
        field.Name = "group2";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Group2);
        oprot.WriteFieldEnd();
      }
      if (__isset.group3) {
        field.Name = "group3";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Group3);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Unset groups print as 0. For example, the case above prints "Wave(Group1: 4,Group2:
    /// 0,Group3: 9)".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Wave(");
      __sb.Append("Group1: ");
      __sb.Append(Group1);
      __sb.Append(",Group2: ");
      __sb.Append(Group2);
      __sb.Append(",Group3: ");
      __sb.Append(Group3);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
