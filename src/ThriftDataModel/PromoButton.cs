/*
 * Holds a four-field button record and moves it through a Thrift protocol. Setters mark fields in
 * __isset, and Read fills fields through those setters. Write emits only marked fields, and a
 * string field must also be non-null. Unknown or mistyped fields are skipped on read, so data with
 * extra fields still loads.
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
  public class PromoButton : TAbstractBase, TBase
  {
    private int _id;
    private int _enable;
    private string _displayName;
    private string _linkUrl;

    /// <summary>
    /// This is a value-type field, so copying a PromoButton's __isset copies its flags. Nothing
    /// here ever resets a flag to false.
    /// </summary>
    public Isset __isset;

    public PromoButton(){
    }

    public int Id {
      get {
        return _id;
      }
      set {
        // Any assignment counts as set, including 0, so Write will then emit Id even if it equals
        // the default.
        __isset.id = true;
        this._id = value;
      }
    }

    public int Enable {
      get {
        return _enable;
      }
      set {
        __isset.enable = true;
        this._enable = value;
      }
    }

    public string DisplayName {
      get {
        return _displayName;
      }
      set {
        __isset.displayName = true;
        this._displayName = value;
      }
    }

    public string LinkUrl {
      get {
        return _linkUrl;
      }
      set {
        __isset.linkUrl = true;
        this._linkUrl = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool id;
      public bool enable;
      public bool displayName;
      public bool linkUrl;
    }

    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // The loop ends only at the Stop marker. A repeated ID leaves the last value read.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              // On a type mismatch the field's bytes are consumed so the next ReadFieldBegin lands
              // on the following field.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Enable = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // ID 3 is displayName here while Promo uses 3 for linkUrl. IDs bind only within their
            // own struct, and Read and Write must use the same numbers.
            if (field.Type == TType.String) {
              DisplayName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              LinkUrl = iprot.ReadString();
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
      TStruct struc = new TStruct("PromoButton");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Integer fields need only their flag, so an unset Id is omitted while a set 0 is written.
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.enable) {
        field.Name = "enable";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Enable);
        oprot.WriteFieldEnd();
      }
      if (DisplayName != null && __isset.displayName) {
        field.Name = "displayName";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DisplayName);
        oprot.WriteFieldEnd();
      }
      if (LinkUrl != null && __isset.linkUrl) {
        field.Name = "linkUrl";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(LinkUrl);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Output reflects current values only. For example, a fresh instance prints "PromoButton(Id:
    /// 0,Enable: 0,DisplayName: ,LinkUrl: )" because unset ints read 0 and null strings append
    /// nothing.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("PromoButton(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",Enable: ");
      __sb.Append(Enable);
      __sb.Append(",DisplayName: ");
      __sb.Append(DisplayName);
      __sb.Append(",LinkUrl: ");
      __sb.Append(LinkUrl);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
