/*
 * Carries a list of gear identifier strings as field 1 and converts it to and from a Thrift list.
 * Read allocates a new list, takes the element count from the list header and reads exactly that
 * many strings. Write emits a header declaring string elements and the current count, then each
 * string in list order. Assigning the list through its setter, or decoding it, marks it present.
 */
namespace ThriftProtocol.Equipment {
  using System;
  using System.Collections.Generic;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class SellGearRequest : TAbstractBase, TBase {
    private List<string> _gearIds;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool gearIds;
    }

    public SellGearRequest() {
    }

    public List<string> GearIds {
      get {
        return _gearIds;
      }
      set {
        __isset.gearIds = true;
        this._gearIds = value;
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
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.List) {
              {
                // A new list replaces any earlier one, so a decoded field never appends to a list
                // the instance already held. A header with count 0 yields an empty list that is
                // still marked present.
                GearIds = new List<string>();
                TList _list1 = iprot.ReadListBegin();
                for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
                {
                  string _elem3;
                  _elem3 = iprot.ReadString();
                  GearIds.Add(_elem3);
                }
                iprot.ReadListEnd();
              }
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
      TStruct struc = new TStruct("SellGearRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (GearIds != null && __isset.gearIds) {
        field.Name = "gearIds";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The count goes into the header before any element is written, so the list must not
          // change while Write runs. For three ids, the header says 3 and three strings follow.
          oprot.WriteListBegin(new TList(TType.String, GearIds.Count));
          foreach (string _iter4 in GearIds)
          {
            oprot.WriteString(_iter4);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("SellGearRequest(");
      __sb.Append("GearIds: ");
      __sb.Append(GearIds);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
