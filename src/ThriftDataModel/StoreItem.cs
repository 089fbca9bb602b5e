/*
 * Holds an ID and a price and serialises them over a Thrift protocol. Setters flag fields in
 * __isset. Read fills them through those setters, and Write emits only flagged fields in ID order.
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
  public class StoreItem : TAbstractBase, TBase
  {
    private int _id;
    private int _price;

    /// <summary>
    /// The default flags are all false, and only the setters turn them true. They let Write tell a
    /// set 0 from an untouched field.
    /// </summary>
    public Isset __isset;

    public StoreItem(){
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

    public int Price {
      get {
        return _price;
      }
      set {
        __isset.price = true;
        this._price = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool id;
      public bool price;
    }

    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Fields arrive in any order until Stop. If an ID repeats, the last value wins.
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
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Price = iprot.ReadI32();
            } else { 
              // A price sent with a non-I32 type is skipped, not converted, so Price keeps its
              // previous value.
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
      TStruct struc = new TStruct("StoreItem");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Emitted only when flagged, so an instance that was never assigned writes just the stop
      // marker.
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.price) {
        field.Name = "price";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Price);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Values print even when unset. For example, new StoreItem { Price = 50 } gives "StoreItem(Id:
    /// 0,Price: 50)".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("StoreItem(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",Price: ");
      __sb.Append(Price);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
