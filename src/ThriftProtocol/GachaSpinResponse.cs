/*
 * Carries a result made of eight optional fields: a nested UserProfile (ID 1), three string lists
 * (IDs 2–4), three 32-bit integer lists (IDs 5–7), and a list of GachaExtraItem structs (ID 8).
 * Read dispatches on field ID, builds a new list or nested object for each field it finds, and
 * fills it element by element. Every assignment goes through a setter that raises the matching
 * __isset flag. Write emits the fields in ascending ID order and skips any that is unflagged or
 * null. Nested structs, whether the profile or the extra items, read and write themselves through
 * their own Read and Write, each bounded by its own Stop marker.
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
  public class GachaSpinResponse : TAbstractBase, TBase {
    private UserProfile _userProfile;
    /// <summary>
    /// The three string lists (IDs 2–4) go on the wire with String element headers.
    /// </summary>
    private List<string> _meleeWeaponList;
    private List<string> _rangedWeaponList;
    private List<string> _armorList;
    /// <summary>
    /// The three gifted lists (IDs 5–7) hold 32-bit integers and go on the wire with I32 element
    /// headers, unlike the string lists above.
    /// </summary>
    private List<int> _giftedMeleeWeaponList;
    private List<int> _giftedRangedWeaponList;
    private List<int> _giftedArmorList;
    /// <summary>
    /// Each entry is a full GachaExtraItem struct, serialized with its own field framing inside the
    /// list.
    /// </summary>
    private List<GachaExtraItem> _gachaExtraItems;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool userProfile;
      public bool meleeWeaponList;
      public bool rangedWeaponList;
      public bool armorList;
      public bool giftedMeleeWeaponList;
      public bool giftedRangedWeaponList;
      public bool giftedArmorList;
      public bool gachaExtraItems;
    }

    public GachaSpinResponse() {
    }

    public UserProfile UserProfile {
      get {
        return _userProfile;
      }
      set {
        // As in the other setters here, the flag is raised even for null. Write therefore checks
        // both the flag and the reference.
        __isset.userProfile = true;
        this._userProfile = value;
      }
    }

    /// <summary>
    /// Each list setter stores the reference as given, so entries that callers add later are
    /// included by Write.
    /// </summary>
    public List<string> MeleeWeaponList {
      get {
        return _meleeWeaponList;
      }
      set {
        __isset.meleeWeaponList = true;
        this._meleeWeaponList = value;
      }
    }

    public List<string> RangedWeaponList {
      get {
        return _rangedWeaponList;
      }
      set {
        __isset.rangedWeaponList = true;
        this._rangedWeaponList = value;
      }
    }

    public List<string> ArmorList {
      get {
        return _armorList;
      }
      set {
        __isset.armorList = true;
        this._armorList = value;
      }
    }

    public List<int> GiftedMeleeWeaponList {
      get {
        return _giftedMeleeWeaponList;
      }
      set {
        __isset.giftedMeleeWeaponList = true;
        this._giftedMeleeWeaponList = value;
      }
    }

    public List<int> GiftedRangedWeaponList {
      get {
        return _giftedRangedWeaponList;
      }
      set {
        __isset.giftedRangedWeaponList = true;
        this._giftedRangedWeaponList = value;
      }
    }

    public List<int> GiftedArmorList {
      get {
        return _giftedArmorList;
      }
      set {
        __isset.giftedArmorList = true;
        this._giftedArmorList = value;
      }
    }

    public List<GachaExtraItem> GachaExtraItems {
      get {
        return _gachaExtraItems;
      }
      set {
        __isset.gachaExtraItems = true;
        this._gachaExtraItems = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// Loops over field headers until Stop, and each case accepts its field only with the expected
    /// wire type. Mismatched types and unknown IDs go to TProtocolUtil.Skip, which consumes the
    /// whole value, including nested lists or structs, so the next header is read from the right
    /// place. Fields absent from the stream leave earlier values and flags untouched.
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
            if (field.Type == TType.Struct) {
              // A new profile is created for each occurrence, so a repeated field 1 replaces the
              // earlier profile instead of merging into it.
              UserProfile = new UserProfile();
              UserProfile.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                // The list is created and flagged before its header is read. An empty list on the
                // wire still yields a set, non-null empty list.
                MeleeWeaponList = new List<string>();
                TList _list1 = iprot.ReadListBegin();
                // The header count bounds the loop. For example, a count of 2 reads two strings
                // and then expects the list end.
                for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
                {
                  string _elem3;
                  _elem3 = iprot.ReadString();
                  MeleeWeaponList.Add(_elem3);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                RangedWeaponList = new List<string>();
                TList _list4 = iprot.ReadListBegin();
                for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
                {
                  string _elem6;
                  _elem6 = iprot.ReadString();
                  RangedWeaponList.Add(_elem6);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              {
                ArmorList = new List<string>();
                TList _list7 = iprot.ReadListBegin();
                for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
                {
                  string _elem9;
                  _elem9 = iprot.ReadString();
                  ArmorList.Add(_elem9);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.List) {
              {
                // The integer lists follow the same pattern, using ReadI32 for each element.
                GiftedMeleeWeaponList = new List<int>();
                TList _list10 = iprot.ReadListBegin();
                for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
                {
                  int _elem12;
                  // Each element consumes one I32 from the stream. For example, a header count of
                  // 3 reads three consecutive integers.
                  _elem12 = iprot.ReadI32();
                  GiftedMeleeWeaponList.Add(_elem12);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.List) {
              {
                GiftedRangedWeaponList = new List<int>();
                TList _list13 = iprot.ReadListBegin();
                for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
                {
                  int _elem15;
                  _elem15 = iprot.ReadI32();
                  GiftedRangedWeaponList.Add(_elem15);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List) {
              {
                GiftedArmorList = new List<int>();
                TList _list16 = iprot.ReadListBegin();
                for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
                {
                  int _elem18;
                  _elem18 = iprot.ReadI32();
                  GiftedArmorList.Add(_elem18);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.List) {
              {
                // As with the other lists, the list is replaced and flagged before any elements
                // are read.
                GachaExtraItems = new List<GachaExtraItem>();
                TList _list19 = iprot.ReadListBegin();
                for( int _i20 = 0; _i20 < _list19.Count; ++_i20)
                {
                  GachaExtraItem _elem21;
                  // Each element gets a fresh GachaExtraItem, and its Read stops at that element's
                  // own Stop marker. For example, a count of 2 runs two complete nested reads
                  // before ReadListEnd.
                  _elem21 = new GachaExtraItem();
                  _elem21.Read(iprot);
                  GachaExtraItems.Add(_elem21);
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

    /// <summary>
    /// The fields are written in ascending ID order. Each one is written only if it is flagged and
    /// non-null, and empty lists are still sent with a zero count.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("GachaSpinResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (UserProfile != null && __isset.userProfile) {
        field.Name = "userProfile";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // The nested profile writes its own struct begin, fields and Stop between this field's
        // begin and end.
        UserProfile.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (MeleeWeaponList != null && __isset.meleeWeaponList) {
        field.Name = "meleeWeaponList";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          // The header's count comes from the list at this moment. For example, three melee
          // weapons give (String, 3) followed by three strings.
          oprot.WriteListBegin(new TList(TType.String, MeleeWeaponList.Count));
          foreach (string _iter22 in MeleeWeaponList)
          {
            oprot.WriteString(_iter22);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RangedWeaponList != null && __isset.rangedWeaponList) {
        field.Name = "rangedWeaponList";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.String, RangedWeaponList.Count));
          foreach (string _iter23 in RangedWeaponList)
          {
            oprot.WriteString(_iter23);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ArmorList != null && __isset.armorList) {
        field.Name = "armorList";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.String, ArmorList.Count));
          foreach (string _iter24 in ArmorList)
          {
            oprot.WriteString(_iter24);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GiftedMeleeWeaponList != null && __isset.giftedMeleeWeaponList) {
        field.Name = "giftedMeleeWeaponList";
        field.Type = TType.List;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        {
          // The element type here is I32, which matches the ReadI32 calls in Read's case 5.
          oprot.WriteListBegin(new TList(TType.I32, GiftedMeleeWeaponList.Count));
          foreach (int _iter25 in GiftedMeleeWeaponList)
          {
            oprot.WriteI32(_iter25);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GiftedRangedWeaponList != null && __isset.giftedRangedWeaponList) {
        field.Name = "giftedRangedWeaponList";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, GiftedRangedWeaponList.Count));
          foreach (int _iter26 in GiftedRangedWeaponList)
          {
            oprot.WriteI32(_iter26);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GiftedArmorList != null && __isset.giftedArmorList) {
        field.Name = "giftedArmorList";
        field.Type = TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, GiftedArmorList.Count));
          foreach (int _iter27 in GiftedArmorList)
          {
            oprot.WriteI32(_iter27);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GachaExtraItems != null && __isset.gachaExtraItems) {
        field.Name = "gachaExtraItems";
        field.Type = TType.List;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          // The Struct element header tells the reader that each element is a complete nested
          // struct. For example, two items give (Struct, 2) followed by two full GachaExtraItem
          // encodings.
          oprot.WriteListBegin(new TList(TType.Struct, GachaExtraItems.Count));
          foreach (GachaExtraItem _iter28 in GachaExtraItems)
          {
            // Each item emits its own Stop marker, which is how Read's per-element loop knows
            // where that element ends.
            _iter28.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // This Stop marker ends the outer struct. It is what Read's loop waits for.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GachaSpinResponse(");
      __sb.Append("UserProfile: ");
      // The profile is printed through its own ToString, with "<null>" substituted when it is
      // missing.
      __sb.Append(UserProfile== null ? "<null>" : UserProfile.ToString());
      __sb.Append(",MeleeWeaponList: ");
      // Appending a List calls List's ToString, which yields the type name rather than the
      // entries. The same applies to every list below.
      __sb.Append(MeleeWeaponList);
      __sb.Append(",RangedWeaponList: ");
      __sb.Append(RangedWeaponList);
      __sb.Append(",ArmorList: ");
      __sb.Append(ArmorList);
      __sb.Append(",GiftedMeleeWeaponList: ");
      __sb.Append(GiftedMeleeWeaponList);
      __sb.Append(",GiftedRangedWeaponList: ");
      __sb.Append(GiftedRangedWeaponList);
      __sb.Append(",GiftedArmorList: ");
      __sb.Append(GiftedArmorList);
      __sb.Append(",GachaExtraItems: ");
      __sb.Append(GachaExtraItems);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
