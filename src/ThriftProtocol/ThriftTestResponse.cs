/*
 * Carries one required SimpleTypes struct plus twelve optional collections of SimpleTypes (three
 * lists, three sets, three string-keyed maps and three int-keyed maps), and moves them to and from
 * a Thrift TProtocol. Read takes field headers until a Stop marker, fills the matching property
 * for each known field ID and wire type, skips everything else, and at the end rejects input that
 * lacked field 1. Write emits field 1 unconditionally and each collection only when its property
 * is non-null and its __isset flag is raised, then ends with a Stop marker. The property setters
 * raise those flags, so direct assignment, Read and Write all share the __isset state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftProtocol
{
  [Serializable]
  public class ThriftTestResponse : TAbstractBase, TBase
  {
    /// <summary>
    /// One flag per optional collection, set to true by the matching property setter; nothing in
    /// this class resets a flag to false. Aggregated has no flag because it is required.
    /// </summary>
    [Serializable]
    public struct Isset {
      /// <summary>
      /// Because Isset is a struct of bools, a fresh instance starts with every flag false, and
      /// copying __isset elsewhere copies the flags by value.
      /// </summary>
      public bool listEmpty;
      public bool listOfOne;
      public bool listOfFive;
      public bool setEmpty;
      public bool setOfOne;
      public bool setOfFive;
      public bool mapStringEmpty;
      public bool mapStringOfOne;
      public bool mapStringOfFive;
      public bool mapi32Empty;
      public bool mapi32OfOne;
      public bool mapi32OfFive;
    }

    /// <summary>
    /// Required field 1, kept as a plain auto-property with no presence flag: Write always emits it
    /// and Read throws when it is absent. Write calls Aggregated.Write directly, so it must be
    /// assigned before writing or a NullReferenceException is thrown partway through output.
    /// </summary>
    public SimpleTypes Aggregated { get; set; }

    private List<SimpleTypes> _listEmpty;
    /// <summary>
    /// Each of the twelve collection properties follows this pattern. Assigning null still raises
    /// the flag, but Write also checks for null, so the field is simply left out rather than sent
    /// empty.
    /// </summary>
    public List<SimpleTypes> ListEmpty {
      get {
        return _listEmpty;
      }
      set {
        this.__isset.listEmpty = true;
        this._listEmpty = value;
      }
    }

    private List<SimpleTypes> _listOfOne;
    public List<SimpleTypes> ListOfOne {
      get {
        return _listOfOne;
      }
      set {
        this.__isset.listOfOne = true;
        this._listOfOne = value;
      }
    }

    private List<SimpleTypes> _listOfFive;
    public List<SimpleTypes> ListOfFive {
      get {
        return _listOfFive;
      }
      set {
        this.__isset.listOfFive = true;
        this._listOfFive = value;
      }
    }

    private THashSet<SimpleTypes> _setEmpty;
    public THashSet<SimpleTypes> SetEmpty {
      get {
        return _setEmpty;
      }
      set {
        this.__isset.setEmpty = true;
        this._setEmpty = value;
      }
    }

    private THashSet<SimpleTypes> _setOfOne;
    public THashSet<SimpleTypes> SetOfOne {
      get {
        return _setOfOne;
      }
      set {
        this.__isset.setOfOne = true;
        this._setOfOne = value;
      }
    }

    private THashSet<SimpleTypes> _setOfFive;
    public THashSet<SimpleTypes> SetOfFive {
      get {
        return _setOfFive;
      }
      set {
        this.__isset.setOfFive = true;
        this._setOfFive = value;
      }
    }

    private Dictionary<string, SimpleTypes> _mapStringEmpty;
    public Dictionary<string, SimpleTypes> MapStringEmpty {
      get {
        return _mapStringEmpty;
      }
      set {
        this.__isset.mapStringEmpty = true;
        this._mapStringEmpty = value;
      }
    }

    private Dictionary<string, SimpleTypes> _mapStringOfOne;
    public Dictionary<string, SimpleTypes> MapStringOfOne {
      get {
        return _mapStringOfOne;
      }
      set {
        this.__isset.mapStringOfOne = true;
        this._mapStringOfOne = value;
      }
    }

    private Dictionary<string, SimpleTypes> _mapStringOfFive;
    public Dictionary<string, SimpleTypes> MapStringOfFive {
      get {
        return _mapStringOfFive;
      }
      set {
        this.__isset.mapStringOfFive = true;
        this._mapStringOfFive = value;
      }
    }

    private Dictionary<int, SimpleTypes> _mapi32Empty;
    public Dictionary<int, SimpleTypes> Mapi32Empty {
      get {
        return _mapi32Empty;
      }
      set {
        this.__isset.mapi32Empty = true;
        this._mapi32Empty = value;
      }
    }

    private Dictionary<int, SimpleTypes> _mapi32OfOne;
    public Dictionary<int, SimpleTypes> Mapi32OfOne {
      get {
        return _mapi32OfOne;
      }
      set {
        this.__isset.mapi32OfOne = true;
        this._mapi32OfOne = value;
      }
    }

    private Dictionary<int, SimpleTypes> _mapi32OfFive;
    public Dictionary<int, SimpleTypes> Mapi32OfFive {
      get {
        return _mapi32OfFive;
      }
      set {
        this.__isset.mapi32OfFive = true;
        this._mapi32OfFive = value;
      }
    }

    /// <summary>
    /// Public and mutable, so callers can read or change the flags directly; Write trusts whatever
    /// it finds here.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Leaves every collection null and every flag false; Aggregated still has to be assigned
    /// before Write.
    /// </summary>
    public ThriftTestResponse() {
    }

    /// <summary>
    /// Sets only the required field through its property; with the collections null and unflagged,
    /// Write would emit field 1 and the Stop marker alone.
    /// </summary>
    public ThriftTestResponse(SimpleTypes aggregated) : this() {
      this.Aggregated = aggregated;
    }

    /// <summary>
    /// Fills this instance from iprot by reading field headers until a Stop field. Each case
    /// accepts its field only with the expected wire type; a mismatched type or an unknown ID is
    /// consumed with TProtocolUtil.Skip so the stream stays aligned for the next header. Properties
    /// are assigned through their setters, which raises the __isset flags. Fields missing from the
    /// input keep whatever value the instance already held, so reusing an object across reads can
    /// carry old collections forward.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Tracks whether field 1 arrived with a Struct wire type; it is checked only after the whole
      // struct has been consumed.
      bool isset_aggregated = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // A Stop header ends the field list and has no matching ReadFieldEnd, so the loop breaks
        // before that call.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Struct) {
              // A fresh SimpleTypes is built each time, so a repeated field 1 replaces the earlier
              // value instead of merging into it.
              Aggregated = new SimpleTypes();
              Aggregated.Read(iprot);
              isset_aggregated = true;
            } else { 
              // With the wrong wire type the value is skipped and isset_aggregated stays false, so
              // the read fails at the end even though field 1 appeared.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.List) {
              {
                // The list is created and assigned before its count is known, so ListEmpty is
                // flagged even when the wire list has zero elements; a repeated field 10 replaces
                // the earlier list.
                ListEmpty = new List<SimpleTypes>();
                TList _list802 = iprot.ReadListBegin();
                // The header's Count bounds the loop, and elements are read as nested structs in
                // wire order; a header with Count 3 reads three SimpleTypes and leaves three
                // entries in the list.
                for( int _i803 = 0; _i803 < _list802.Count; ++_i803)
                {
                  SimpleTypes _elem804;
                  _elem804 = new SimpleTypes();
                  _elem804.Read(iprot);
                  ListEmpty.Add(_elem804);
                }
                // Closes the list opened by ReadListBegin, mirroring the
                // WriteListBegin/WriteListEnd pair in Write.
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.List) {
              {
                // Any element count is accepted despite the property name; the list holds whatever
                // number the header's Count gives.
                ListOfOne = new List<SimpleTypes>();
                TList _list805 = iprot.ReadListBegin();
                for( int _i806 = 0; _i806 < _list805.Count; ++_i806)
                {
                  SimpleTypes _elem807;
                  _elem807 = new SimpleTypes();
                  _elem807.Read(iprot);
                  ListOfOne.Add(_elem807);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.List) {
              {
                ListOfFive = new List<SimpleTypes>();
                TList _list808 = iprot.ReadListBegin();
                for( int _i809 = 0; _i809 < _list808.Count; ++_i809)
                {
                  SimpleTypes _elem810;
                  _elem810 = new SimpleTypes();
                  _elem810.Read(iprot);
                  ListOfFive.Add(_elem810);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.Set) {
              {
                // Elements go into a THashSet, so elements the set treats as equal collapse into
                // one and the final Count can be lower than the header's Count; equality is
                // decided by SimpleTypes' own Equals and GetHashCode.
                SetEmpty = new THashSet<SimpleTypes>();
                TSet _set811 = iprot.ReadSetBegin();
                for( int _i812 = 0; _i812 < _set811.Count; ++_i812)
                {
                  SimpleTypes _elem813;
                  _elem813 = new SimpleTypes();
                  _elem813.Read(iprot);
                  SetEmpty.Add(_elem813);
                }
                iprot.ReadSetEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.Set) {
              {
                SetOfOne = new THashSet<SimpleTypes>();
                TSet _set814 = iprot.ReadSetBegin();
                for( int _i815 = 0; _i815 < _set814.Count; ++_i815)
                {
                  SimpleTypes _elem816;
                  _elem816 = new SimpleTypes();
                  _elem816.Read(iprot);
                  SetOfOne.Add(_elem816);
                }
                iprot.ReadSetEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.Set) {
              {
                SetOfFive = new THashSet<SimpleTypes>();
                TSet _set817 = iprot.ReadSetBegin();
                for( int _i818 = 0; _i818 < _set817.Count; ++_i818)
                {
                  SimpleTypes _elem819;
                  _elem819 = new SimpleTypes();
                  _elem819.Read(iprot);
                  SetOfFive.Add(_elem819);
                }
                iprot.ReadSetEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == TType.Map) {
              {
                // Each entry is read as a string key followed by a nested struct value, the same
                // order Write emits them in.
                MapStringEmpty = new Dictionary<string, SimpleTypes>();
                TMap _map820 = iprot.ReadMapBegin();
                for( int _i821 = 0; _i821 < _map820.Count; ++_i821)
                {
                  string _key822;
                  SimpleTypes _val823;
                  _key822 = iprot.ReadString();
                  _val823 = new SimpleTypes();
                  _val823.Read(iprot);
                  // Indexer assignment rather than Add: a duplicate key on the wire overwrites the
                  // earlier value instead of throwing, so entries ("a", x) then ("a", y) leave one
                  // key mapped to y.
                  MapStringEmpty[_key822] = _val823;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 31:
            if (field.Type == TType.Map) {
              {
                MapStringOfOne = new Dictionary<string, SimpleTypes>();
                TMap _map824 = iprot.ReadMapBegin();
                for( int _i825 = 0; _i825 < _map824.Count; ++_i825)
                {
                  string _key826;
                  SimpleTypes _val827;
                  _key826 = iprot.ReadString();
                  _val827 = new SimpleTypes();
                  _val827.Read(iprot);
                  MapStringOfOne[_key826] = _val827;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 32:
            if (field.Type == TType.Map) {
              {
                MapStringOfFive = new Dictionary<string, SimpleTypes>();
                TMap _map828 = iprot.ReadMapBegin();
                for( int _i829 = 0; _i829 < _map828.Count; ++_i829)
                {
                  string _key830;
                  SimpleTypes _val831;
                  _key830 = iprot.ReadString();
                  _val831 = new SimpleTypes();
                  _val831.Read(iprot);
                  MapStringOfFive[_key830] = _val831;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 40:
            if (field.Type == TType.Map) {
              {
                // Same shape as fields 30 to 32, but keys come from ReadI32 to match the I32 key
                // type Write declares.
                Mapi32Empty = new Dictionary<int, SimpleTypes>();
                TMap _map832 = iprot.ReadMapBegin();
                for( int _i833 = 0; _i833 < _map832.Count; ++_i833)
                {
                  int _key834;
                  SimpleTypes _val835;
                  _key834 = iprot.ReadI32();
                  _val835 = new SimpleTypes();
                  _val835.Read(iprot);
                  // As with the string maps, a repeated int key keeps only the last value read.
                  Mapi32Empty[_key834] = _val835;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 41:
            if (field.Type == TType.Map) {
              {
                Mapi32OfOne = new Dictionary<int, SimpleTypes>();
                TMap _map836 = iprot.ReadMapBegin();
                for( int _i837 = 0; _i837 < _map836.Count; ++_i837)
                {
                  int _key838;
                  SimpleTypes _val839;
                  _key838 = iprot.ReadI32();
                  _val839 = new SimpleTypes();
                  _val839.Read(iprot);
                  Mapi32OfOne[_key838] = _val839;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 42:
            if (field.Type == TType.Map) {
              {
                Mapi32OfFive = new Dictionary<int, SimpleTypes>();
                TMap _map840 = iprot.ReadMapBegin();
                for( int _i841 = 0; _i841 < _map840.Count; ++_i841)
                {
                  int _key842;
                  SimpleTypes _val843;
                  _key842 = iprot.ReadI32();
                  _val843 = new SimpleTypes();
                  _val843.Read(iprot);
                  Mapi32OfFive[_key842] = _val843;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped, so input carrying fields this class does not know still
          // parses.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Runs for every non-Stop field, including skipped ones, keeping field begin and end calls
        // paired.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The required check comes after ReadStructEnd, so the whole struct is consumed before
      // INVALID_DATA is thrown, and any collections read before the failure stay set on this
      // instance.
      if (!isset_aggregated)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Serializes in ascending field-ID order: field 1, then lists 10 to 12, sets 20 to 22, string
    /// maps 30 to 32 and int maps 40 to 42, each optional one only if it is non-null and flagged. A
    /// single TField is reused, with Name, Type and ID overwritten before every WriteFieldBegin.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ThriftTestResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "aggregated";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // No null guard here: this is the only field written without a check, so Aggregated must be
      // set.
      Aggregated.Write(oprot);
      oprot.WriteFieldEnd();
      // The flag shows the property was assigned and the null check keeps an assigned null from
      // being dereferenced; a flagged empty list is still written, as a header with Count 0.
      if (ListEmpty != null && __isset.listEmpty) {
        field.Name = "listEmpty";
        field.Type = TType.List;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        {
          // The header carries the element type and count up front, and Read uses that count as
          // its loop bound, so the foreach must write exactly Count elements and the list must not
          // change during Write.
          oprot.WriteListBegin(new TList(TType.Struct, ListEmpty.Count));
          foreach (SimpleTypes _iter844 in ListEmpty)
          {
            _iter844.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ListOfOne != null && __isset.listOfOne) {
        field.Name = "listOfOne";
        field.Type = TType.List;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, ListOfOne.Count));
          foreach (SimpleTypes _iter845 in ListOfOne)
          {
            _iter845.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ListOfFive != null && __isset.listOfFive) {
        field.Name = "listOfFive";
        field.Type = TType.List;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, ListOfFive.Count));
          foreach (SimpleTypes _iter846 in ListOfFive)
          {
            _iter846.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (SetEmpty != null && __isset.setEmpty) {
        field.Name = "setEmpty";
        field.Type = TType.Set;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        {
          // Set elements go out in THashSet enumeration order, which is not a defined ordering.
          oprot.WriteSetBegin(new TSet(TType.Struct, SetEmpty.Count));
          foreach (SimpleTypes _iter847 in SetEmpty)
          {
            _iter847.Write(oprot);
          }
          oprot.WriteSetEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (SetOfOne != null && __isset.setOfOne) {
        field.Name = "setOfOne";
        field.Type = TType.Set;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteSetBegin(new TSet(TType.Struct, SetOfOne.Count));
          foreach (SimpleTypes _iter848 in SetOfOne)
          {
            _iter848.Write(oprot);
          }
          oprot.WriteSetEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (SetOfFive != null && __isset.setOfFive) {
        field.Name = "setOfFive";
        field.Type = TType.Set;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteSetBegin(new TSet(TType.Struct, SetOfFive.Count));
          foreach (SimpleTypes _iter849 in SetOfFive)
          {
            _iter849.Write(oprot);
          }
          oprot.WriteSetEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (MapStringEmpty != null && __isset.mapStringEmpty) {
        field.Name = "mapStringEmpty";
        field.Type = TType.Map;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        {
          // Declares String keys and Struct values; each entry is written key first, then value,
          // which is what Read expects.
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, MapStringEmpty.Count));
          foreach (string _iter850 in MapStringEmpty.Keys)
          {
            oprot.WriteString(_iter850);
            // Entries follow Dictionary key enumeration order, and each value is fetched again by
            // its key before being written.
            MapStringEmpty[_iter850].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (MapStringOfOne != null && __isset.mapStringOfOne) {
        field.Name = "mapStringOfOne";
        field.Type = TType.Map;
        field.ID = 31;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, MapStringOfOne.Count));
          foreach (string _iter851 in MapStringOfOne.Keys)
          {
            oprot.WriteString(_iter851);
            MapStringOfOne[_iter851].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (MapStringOfFive != null && __isset.mapStringOfFive) {
        field.Name = "mapStringOfFive";
        field.Type = TType.Map;
        field.ID = 32;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, MapStringOfFive.Count));
          foreach (string _iter852 in MapStringOfFive.Keys)
          {
            oprot.WriteString(_iter852);
            MapStringOfFive[_iter852].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Mapi32Empty != null && __isset.mapi32Empty) {
        field.Name = "mapi32Empty";
        field.Type = TType.Map;
        field.ID = 40;
        oprot.WriteFieldBegin(field);
        {
          // The I32 key type here pairs with WriteI32 below and with ReadI32 in Read.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Mapi32Empty.Count));
          foreach (int _iter853 in Mapi32Empty.Keys)
          {
            oprot.WriteI32(_iter853);
            Mapi32Empty[_iter853].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Mapi32OfOne != null && __isset.mapi32OfOne) {
        field.Name = "mapi32OfOne";
        field.Type = TType.Map;
        field.ID = 41;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Mapi32OfOne.Count));
          foreach (int _iter854 in Mapi32OfOne.Keys)
          {
            oprot.WriteI32(_iter854);
            Mapi32OfOne[_iter854].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Mapi32OfFive != null && __isset.mapi32OfFive) {
        field.Name = "mapi32OfFive";
        field.Type = TType.Map;
        field.ID = 42;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Mapi32OfFive.Count));
          foreach (int _iter855 in Mapi32OfFive.Keys)
          {
            oprot.WriteI32(_iter855);
            Mapi32OfFive[_iter855].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The Stop field is what ends Read's loop; without it a reader would go on treating
      // following bytes as more field headers.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Only Aggregated gets an explicit null guard; for the collections,
    /// StringBuilder.Append(object) appends nothing for null and otherwise uses the object's
    /// ToString, which for List and Dictionary gives the type name, not the elements.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("ThriftTestResponse(");
      __sb.Append("Aggregated: ");
      __sb.Append(Aggregated== null ? "<null>" : Aggregated.ToString());
      __sb.Append(",ListEmpty: ");
      __sb.Append(ListEmpty);
      __sb.Append(",ListOfOne: ");
      __sb.Append(ListOfOne);
      __sb.Append(",ListOfFive: ");
      __sb.Append(ListOfFive);
      __sb.Append(",SetEmpty: ");
      __sb.Append(SetEmpty);
      __sb.Append(",SetOfOne: ");
      __sb.Append(SetOfOne);
      __sb.Append(",SetOfFive: ");
      __sb.Append(SetOfFive);
      __sb.Append(",MapStringEmpty: ");
      __sb.Append(MapStringEmpty);
      __sb.Append(",MapStringOfOne: ");
      __sb.Append(MapStringOfOne);
      __sb.Append(",MapStringOfFive: ");
      __sb.Append(MapStringOfFive);
      __sb.Append(",Mapi32Empty: ");
      __sb.Append(Mapi32Empty);
      __sb.Append(",Mapi32OfOne: ");
      __sb.Append(Mapi32OfOne);
      __sb.Append(",Mapi32OfFive: ");
      __sb.Append(Mapi32OfFive);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
