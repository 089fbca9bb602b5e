/*
 * Carries a map from character id strings to EquippedGear structs as field 1 and encodes it as a
 * Thrift map. Read takes the entry count from the map header, then for each entry reads a string
 * key and lets a new EquippedGear decode the value from the same stream. Write declares string
 * keys, struct values and the count, then writes each key followed by its value's own Write. Both
 * the setter and Read mark the map present.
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
  public class SetEquipmentResponse : TAbstractBase, TBase {
    private Dictionary<string, EquippedGear> _equipmentByCharacterId;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool equipmentByCharacterId;
    }

    public SetEquipmentResponse() {
    }

    public Dictionary<string, EquippedGear> EquipmentByCharacterId {
      get {
        return _equipmentByCharacterId;
      }
      set {
        __isset.equipmentByCharacterId = true;
        this._equipmentByCharacterId = value;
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
            if (field.Type == TType.Map) {
              {
                EquipmentByCharacterId = new Dictionary<string, EquippedGear>();
                TMap _map1 = iprot.ReadMapBegin();
                for( int _i2 = 0; _i2 < _map1.Count; ++_i2)
                {
                  string _key3;
                  EquippedGear _val4;
                  _key3 = iprot.ReadString();
                  _val4 = new EquippedGear();
                  _val4.Read(iprot);
                  // Assigning by indexer means a repeated key overwrites the earlier entry instead
                  // of throwing. A header of 2 with key "a" twice leaves one entry holding the
                  // second gear.
                  EquipmentByCharacterId[_key3] = _val4;
                }
                iprot.ReadMapEnd();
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
      TStruct struc = new TStruct("SetEquipmentResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (EquipmentByCharacterId != null && __isset.equipmentByCharacterId) {
        field.Name = "equipmentByCharacterId";
        field.Type = TType.Map;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The header count is taken from the dictionary before iterating, so keys and values
          // must not change during Write. Every value must be non-null, because Write is called on
          // each one.
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, EquipmentByCharacterId.Count));
          // Entries go out in the dictionary's enumeration order; the reader rebuilds the map by
          // key, so it does not depend on that order.
          foreach (string _iter5 in EquipmentByCharacterId.Keys)
          {
            oprot.WriteString(_iter5);
            EquipmentByCharacterId[_iter5].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("SetEquipmentResponse(");
      __sb.Append("EquipmentByCharacterId: ");
      __sb.Append(EquipmentByCharacterId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
