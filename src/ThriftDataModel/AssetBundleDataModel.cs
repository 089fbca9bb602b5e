/*
 * Holds a three-field record and moves it over a Thrift protocol: Id and Priority as I32 at IDs 1
 * and 2, and AndroidHash as a string at ID 3. Assigning a property flags it in __isset. Write
 * emits only flagged fields, AndroidHash only when it is also non-null, followed by a stop marker.
 * Read consumes fields until that marker, assigning through the setters, so what it reads is
 * flagged and anything it does not see is left as it was.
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
  public class AssetBundleDataModel : TAbstractBase, TBase
  {
    private int _id;
    private int _priority;
    private string _androidHash;

    /// <summary>
    /// Starts with every flag false. Write goes by these flags rather than by values, so an Id of 0
    /// assigned through the property is still sent.
    /// </summary>
    public Isset __isset;

    public AssetBundleDataModel(){
    }

    public int Id {
      get {
        return _id;
      }
      set {
        __isset.id = true;
        this._id = value;
      }
    }

    public int Priority {
      get {
        return _priority;
      }
      set {
        __isset.priority = true;
        this._priority = value;
      }
    }

    public string AndroidHash {
      get {
        return _androidHash;
      }
      set {
        __isset.androidHash = true;
        this._androidHash = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool id;
      public bool priority;
      public bool androidHash;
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
        // IDs 1 to 3 are taken only with their expected wire types. A mismatched type, or any
        // other ID, goes through TProtocolUtil.Skip so the next field header is read correctly.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Priority = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              AndroidHash = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called after every field, including skipped ones.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("AssetBundleDataModel");
      oprot.WriteStructBegin(struc);
      // A single TField is reused for the three fields, and each block overwrites Name, Type and
      // ID.
      TField field = new TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.priority) {
        field.Name = "priority";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Priority);
        oprot.WriteFieldEnd();
      }
      // AndroidHash is written only if it is both flagged and non-null.
      if (AndroidHash != null && __isset.androidHash) {
        field.Name = "androidHash";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(AndroidHash);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Flags are ignored here; an unset AndroidHash prints as nothing after "AndroidHash: ".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("AssetBundleDataModel(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",Priority: ");
      __sb.Append(Priority);
      __sb.Append(",AndroidHash: ");
      __sb.Append(AndroidHash);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
