/*
 * Groups four string-keyed collections of Character, Armor, MeleeWeapon and RangedWeapon values
 * and moves them through a Thrift protocol as map fields 1 to 4. Read rebuilds each map it finds
 * and hands each value to that value type's own Read. Write streams each assigned, non-null map as
 * key strings, each followed by the value's own Write. Setters raise the matching __isset flag,
 * which Write checks. The nested Read and Write calls must each consume or produce exactly one
 * struct for the stream to stay aligned.
 */
namespace ThriftProtocol {
  using System;
  using System.Collections.Generic;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class Inventory : TAbstractBase, TBase {
    private Dictionary<string, Character> _characterMap;
    private Dictionary<string, Armor> _armorMap;
    private Dictionary<string, MeleeWeapon> _meleeWeaponMap;
    private Dictionary<string, RangedWeapon> _rangedWeaponMap;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool characterMap;
      public bool armorMap;
      public bool meleeWeaponMap;
      public bool rangedWeaponMap;
    }

    public Inventory() {
    }

    public Dictionary<string, Character> CharacterMap {
      get {
        return _characterMap;
      }
      set {
        __isset.characterMap = true;
        this._characterMap = value;
      }
    }

    public Dictionary<string, Armor> ArmorMap {
      get {
        return _armorMap;
      }
      set {
        __isset.armorMap = true;
        this._armorMap = value;
      }
    }

    public Dictionary<string, MeleeWeapon> MeleeWeaponMap {
      get {
        return _meleeWeaponMap;
      }
      set {
        __isset.meleeWeaponMap = true;
        this._meleeWeaponMap = value;
      }
    }

    public Dictionary<string, RangedWeapon> RangedWeaponMap {
      get {
        return _rangedWeaponMap;
      }
      set {
        __isset.rangedWeaponMap = true;
        this._rangedWeaponMap = value;
      }
    }

    /// <summary>
    /// The flags record that a map was assigned, not that it holds entries, so an assigned empty
    /// map is still written as a zero-count map.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Walks fields until the stop marker. A map field with an unexpected wire type, or any unknown
    /// ID, is skipped whole.
    /// </summary>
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
                // A fresh dictionary replaces any existing one as soon as the field is seen, so
                // reading into a reused instance drops its old entries for this field.
                CharacterMap = new Dictionary<string, Character>();
                TMap _map1 = iprot.ReadMapBegin();
                // Iterates the count announced by the map header. Each entry is a string key
                // followed by a complete Character struct read in place.
                for( int _i2 = 0; _i2 < _map1.Count; ++_i2)
                {
                  string _key3;
                  Character _val4;
                  _key3 = iprot.ReadString();
                  _val4 = new Character();
                  _val4.Read(iprot);
                  // Because this uses indexer assignment, a key repeated in the stream keeps only
                  // its last value instead of throwing.
                  CharacterMap[_key3] = _val4;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Map) {
              {
                ArmorMap = new Dictionary<string, Armor>();
                TMap _map5 = iprot.ReadMapBegin();
                for( int _i6 = 0; _i6 < _map5.Count; ++_i6)
                {
                  string _key7;
                  Armor _val8;
                  _key7 = iprot.ReadString();
                  _val8 = new Armor();
                  // Each value is a new Armor filled from the stream, so entries never share
                  // instances with earlier reads.
                  _val8.Read(iprot);
                  ArmorMap[_key7] = _val8;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Map) {
              {
                MeleeWeaponMap = new Dictionary<string, MeleeWeapon>();
                TMap _map9 = iprot.ReadMapBegin();
                for( int _i10 = 0; _i10 < _map9.Count; ++_i10)
                {
                  string _key11;
                  MeleeWeapon _val12;
                  _key11 = iprot.ReadString();
                  _val12 = new MeleeWeapon();
                  _val12.Read(iprot);
                  MeleeWeaponMap[_key11] = _val12;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Map) {
              {
                RangedWeaponMap = new Dictionary<string, RangedWeapon>();
                TMap _map13 = iprot.ReadMapBegin();
                for( int _i14 = 0; _i14 < _map13.Count; ++_i14)
                {
                  string _key15;
                  RangedWeapon _val16;
                  _key15 = iprot.ReadString();
                  _val16 = new RangedWeapon();
                  // Ranged weapons follow the same pattern: a key string, then a full nested
                  // struct consumed by RangedWeapon.Read.
                  _val16.Read(iprot);
                  RangedWeaponMap[_key15] = _val16;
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

    /// <summary>
    /// Writes each map only when its flag is set and it is non-null, in field-ID order 1 to 4, then
    /// the stop marker.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Inventory");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (CharacterMap != null && __isset.characterMap) {
        field.Name = "characterMap";
        field.Type = TType.Map;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The header records string keys, struct values and the current entry count, which the
          // loop below must match. Changing the dictionary during the loop makes its enumerator
          // throw.
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, CharacterMap.Count));
          foreach (string _iter17 in CharacterMap.Keys)
          {
            oprot.WriteString(_iter17);
            // Looks each value up by key and calls its own Write, so every value must be non-null.
            CharacterMap[_iter17].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ArmorMap != null && __isset.armorMap) {
        field.Name = "armorMap";
        field.Type = TType.Map;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, ArmorMap.Count));
          foreach (string _iter18 in ArmorMap.Keys)
          {
            oprot.WriteString(_iter18);
            ArmorMap[_iter18].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (MeleeWeaponMap != null && __isset.meleeWeaponMap) {
        field.Name = "meleeWeaponMap";
        field.Type = TType.Map;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, MeleeWeaponMap.Count));
          foreach (string _iter19 in MeleeWeaponMap.Keys)
          {
            oprot.WriteString(_iter19);
            MeleeWeaponMap[_iter19].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RangedWeaponMap != null && __isset.rangedWeaponMap) {
        field.Name = "rangedWeaponMap";
        field.Type = TType.Map;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, RangedWeaponMap.Count));
          foreach (string _iter20 in RangedWeaponMap.Keys)
          {
            oprot.WriteString(_iter20);
            RangedWeaponMap[_iter20].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Appends each dictionary object directly, which yields the dictionary's type name, or nothing
    /// when null, rather than its entries.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Inventory(");
      __sb.Append("CharacterMap: ");
      __sb.Append(CharacterMap);
      __sb.Append(",ArmorMap: ");
      __sb.Append(ArmorMap);
      __sb.Append(",MeleeWeaponMap: ");
      __sb.Append(MeleeWeaponMap);
      __sb.Append(",RangedWeaponMap: ");
      __sb.Append(RangedWeaponMap);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
