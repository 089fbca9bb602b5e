/*
 * Carries a set name string and an integer bundle id through a Thrift protocol. The setters raise
 * __isset flags. Write emits field 1 only when the name is both flagged and non-null, and field 2
 * whenever its flag is set, then the stop marker. Read matches fields by ID and type, assigns
 * through the setters, and skips anything else.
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
  public class CharacterSets : TAbstractBase, TBase
  {
    private string _setName;
    private int _bundleId;

    public Isset __isset;

    public CharacterSets(){
    }

    public string SetName {
      get {
        return _setName;
      }
      set {
        // Assigning null still raises the flag, and Write then drops the field because of its
        // separate null check.
        __isset.setName = true;
        this._setName = value;
      }
    }

    public int BundleId {
      get {
        return _bundleId;
      }
      set {
        __isset.bundleId = true;
        this._bundleId = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool setName;
      public bool bundleId;
    }

    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // ID 1 must arrive as a string and ID 2 as an i32. A field with a mismatched type is
        // skipped, and the property keeps its prior value and flag.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.String) {
              SetName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              BundleId = iprot.ReadI32();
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
      TStruct struc = new TStruct("CharacterSets");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Both checks are needed, because the flag alone would pass null into WriteString after
      // SetName = null.
      if (SetName != null && __isset.setName) {
        field.Name = "setName";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SetName);
        oprot.WriteFieldEnd();
      }
      if (__isset.bundleId) {
        field.Name = "bundleId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BundleId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("CharacterSets(");
      __sb.Append("SetName: ");
      // StringBuilder.Append with a null string appends nothing, so an unset name prints as empty.
      __sb.Append(SetName);
      __sb.Append(",BundleId: ");
      __sb.Append(BundleId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
