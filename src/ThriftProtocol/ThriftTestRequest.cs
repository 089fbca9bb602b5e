/*
 * Holds one request made of a required struct value and twelve optional collections of that type,
 * and converts it to and from a Thrift protocol stream. Each collection property setter also
 * raises a matching flag in the __isset struct. Write emits a collection only when that flag is up
 * and the value is not null. Read walks incoming fields by numeric ID, rebuilds collections
 * through those same setters, skips unknown or mistyped fields, and rejects the message if the
 * required value is missing. IDs come in groups: lists 10 to 12, sets 20 to 22, string-keyed maps
 * 30 to 32, int-keyed maps 40 to 42.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftProtocol
{
  /// <summary>
  /// Marked serializable so the backing fields and the __isset flags travel together under .NET
  /// serialization. Thrift reading and writing go only through Read and Write.
  /// </summary>
  [Serializable]
  public class ThriftTestRequest : TAbstractBase, TBase
  {
    /// <summary>
    /// Backing stores for the optional collections. Writing them directly, instead of through the
    /// properties, leaves the matching __isset flag untouched, so Write would not emit the value.
    /// </summary>
    private List<SimpleTypes> _listEmpty;
    private List<SimpleTypes> _listOfOne;
    private List<SimpleTypes> _listOfFive;
    private THashSet<SimpleTypes> _setEmpty;
    private THashSet<SimpleTypes> _setOfOne;
    private THashSet<SimpleTypes> _setOfFive;
    private Dictionary<string, SimpleTypes> _mapStringEmpty;
    private Dictionary<string, SimpleTypes> _mapStringOfOne;
    private Dictionary<string, SimpleTypes> _mapStringOfFive;
    private Dictionary<int, SimpleTypes> _mapi32Empty;
    private Dictionary<int, SimpleTypes> _mapi32OfOne;
    private Dictionary<int, SimpleTypes> _mapi32OfFive;

    /// <summary>
    /// The required member has no __isset flag. Its presence is checked only in Read, and Write
    /// always emits it.
    /// </summary>
    public SimpleTypes Aggregated { get; set; }

    /// <summary>
    /// Assigning anything, null included, marks the field as set. Write still drops a null value
    /// because it also checks for null.
    /// </summary>
    public List<SimpleTypes> ListEmpty
    {
      get
      {
        return _listEmpty;
      }
      set
      {
        __isset.listEmpty = true;
        this._listEmpty = value;
      }
    }

    /// <summary>
    /// Follows the same setter rule as ListEmpty: any assignment sets listOfOne.
    /// </summary>
    public List<SimpleTypes> ListOfOne
    {
      get
      {
        return _listOfOne;
      }
      set
      {
        __isset.listOfOne = true;
        this._listOfOne = value;
      }
    }

    public List<SimpleTypes> ListOfFive
    {
      get
      {
        return _listOfFive;
      }
      set
      {
        __isset.listOfFive = true;
        this._listOfFive = value;
      }
    }

    /// <summary>
    /// Set-valued property. Duplicate detection inside it depends on how SimpleTypes defines
    /// equality.
    /// </summary>
    public THashSet<SimpleTypes> SetEmpty
    {
      get
      {
        return _setEmpty;
      }
      set
      {
        __isset.setEmpty = true;
        this._setEmpty = value;
      }
    }

    public THashSet<SimpleTypes> SetOfOne
    {
      get
      {
        return _setOfOne;
      }
      set
      {
        __isset.setOfOne = true;
        this._setOfOne = value;
      }
    }


    public THashSet<SimpleTypes> SetOfFive
    {
      get
      {
        return _setOfFive;
      }
      set
      {
        __isset.setOfFive = true;
        this._setOfFive = value;
      }
    }

    /// <summary>
    /// String-keyed map property. Read fills it through the indexer, so a repeated key keeps only
    /// its last value.
    /// </summary>
    public Dictionary<string, SimpleTypes> MapStringEmpty
    {
      get
      {
        return _mapStringEmpty;
      }
      set
      {
        __isset.mapStringEmpty = true;
        this._mapStringEmpty = value;
      }
    }

    public Dictionary<string, SimpleTypes> MapStringOfOne
    {
      get
      {
        return _mapStringOfOne;
      }
      set
      {
        __isset.mapStringOfOne = true;
        this._mapStringOfOne = value;
      }
    }

    public Dictionary<string, SimpleTypes> MapStringOfFive
    {
      get
      {
        return _mapStringOfFive;
      }
      set
      {
        __isset.mapStringOfFive = true;
        this._mapStringOfFive = value;
      }
    }

    /// <summary>
    /// Int-keyed counterpart of the string maps. The keys travel as 32-bit integers.
    /// </summary>
    public Dictionary<int, SimpleTypes> Mapi32Empty
    {
      get
      {
        return _mapi32Empty;
      }
      set
      {
        __isset.mapi32Empty = true;
        this._mapi32Empty = value;
      }
    }

    public Dictionary<int, SimpleTypes> Mapi32OfOne
    {
      get
      {
        return _mapi32OfOne;
      }
      set
      {
        __isset.mapi32OfOne = true;
        this._mapi32OfOne = value;
      }
    }

    public Dictionary<int, SimpleTypes> Mapi32OfFive
    {
      get
      {
        return _mapi32OfFive;
      }
      set
      {
        __isset.mapi32OfFive = true;
        this._mapi32OfFive = value;
      }
    }


    /// <summary>
    /// Public and a value type, so `__isset.x = true` changes this instance's flags in place. A
    /// copy taken by a caller would not see later changes.
    /// </summary>
    public Isset __isset;
    /// <summary>
    /// One flag per optional collection. All start false, so a freshly built request writes only
    /// the required field.
    /// </summary>
    [Serializable]
    public struct Isset
    {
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
    /// Leaves every collection null and every flag false. Read relies on this starting state when
    /// it fills a fresh instance.
    /// </summary>
    public ThriftTestRequest()
    {
    }

    /// <summary>
    /// Chains to the default constructor and then stores the required value. The optional
    /// collections stay unset until their properties are assigned.
    /// </summary>
    public ThriftTestRequest(SimpleTypes aggregated)
      : this()
    {
      this.Aggregated = aggregated;
    }

    /// <summary>
    /// Reads one struct from iprot. It loops over field headers until the Stop marker and
    /// dispatches on field ID. Nested SimpleTypes values are read through their own Read, which
    /// consumes exactly their bytes and keeps the stream aligned.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      // Tracks only the required field. The optional collections need no local flag because their
      // setters already update __isset.
      bool isset_aggregated = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // The Stop marker ends the struct. Without this break the loop would read past the
        // struct's end.
        if (field.Type == TType.Stop) { 
          break;
        }
        // Fields may arrive in any order and each case is independent. If an ID repeats, the later
        // occurrence replaces the earlier value.
        switch (field.ID)
        {
          case 1:
            // The wire type must match before the value is parsed. A mismatched type falls to
            // Skip, which leaves Aggregated unset and makes the final check throw.
            if (field.Type == TType.Struct) {
              Aggregated = new SimpleTypes();
              Aggregated.Read(iprot);
              isset_aggregated = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.List) {
              {
                // The new list is assigned through the setter before any element is read. An empty
                // wire list therefore still yields an empty, flagged list, and Write sends it back
                // with count 0.
                ListEmpty = new List<SimpleTypes>();
                TList _list14 = iprot.ReadListBegin();
                // The element count comes from the list header. A count of 0 runs no iterations,
                // and each pass reads one full SimpleTypes.
                for( int _i15 = 0; _i15 < _list14.Count; ++_i15)
                {
                  SimpleTypes _elem16;
                  _elem16 = new SimpleTypes();
                  _elem16.Read(iprot);
                  ListEmpty.Add(_elem16);
                }
                // Closes the list container. Some protocols need this call to consume trailing
                // framing.
                iprot.ReadListEnd();
              }
            } else { 
              // Skip uses the declared wire type to step over the whole value, so the next
              // ReadFieldBegin starts at a field boundary.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.List) {
              {
                ListOfOne = new List<SimpleTypes>();
                TList _list17 = iprot.ReadListBegin();
                for( int _i18 = 0; _i18 < _list17.Count; ++_i18)
                {
                  SimpleTypes _elem19;
                  _elem19 = new SimpleTypes();
                  _elem19.Read(iprot);
                  ListOfOne.Add(_elem19);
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
                TList _list20 = iprot.ReadListBegin();
                for( int _i21 = 0; _i21 < _list20.Count; ++_i21)
                {
                  SimpleTypes _elem22;
                  _elem22 = new SimpleTypes();
                  _elem22.Read(iprot);
                  ListOfFive.Add(_elem22);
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
                // Sets follow the list pattern, but elements go into a THashSet, so two equal
                // SimpleTypes values leave a single entry.
                SetEmpty = new THashSet<SimpleTypes>();
                TSet _set23 = iprot.ReadSetBegin();
                for( int _i24 = 0; _i24 < _set23.Count; ++_i24)
                {
                  SimpleTypes _elem25;
                  _elem25 = new SimpleTypes();
                  _elem25.Read(iprot);
                  SetEmpty.Add(_elem25);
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
                TSet _set26 = iprot.ReadSetBegin();
                for( int _i27 = 0; _i27 < _set26.Count; ++_i27)
                {
                  SimpleTypes _elem28;
                  _elem28 = new SimpleTypes();
                  _elem28.Read(iprot);
                  SetOfOne.Add(_elem28);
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
                TSet _set29 = iprot.ReadSetBegin();
                for( int _i30 = 0; _i30 < _set29.Count; ++_i30)
                {
                  SimpleTypes _elem31;
                  _elem31 = new SimpleTypes();
                  _elem31.Read(iprot);
                  SetOfFive.Add(_elem31);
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
                // Map entries arrive as key then value, repeated Count times. The key must be read
                // before the value because the stream is sequential.
                MapStringEmpty = new Dictionary<string, SimpleTypes>();
                TMap _map32 = iprot.ReadMapBegin();
                for( int _i33 = 0; _i33 < _map32.Count; ++_i33)
                {
                  string _key34;
                  SimpleTypes _val35;
                  _key34 = iprot.ReadString();
                  _val35 = new SimpleTypes();
                  _val35.Read(iprot);
                  // Indexer assignment rather than Add means a duplicate key does not throw. For
                  // keys "a", "a" with values X and Y, the map ends as a→Y with one entry.
                  MapStringEmpty[_key34] = _val35;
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
                TMap _map36 = iprot.ReadMapBegin();
                for( int _i37 = 0; _i37 < _map36.Count; ++_i37)
                {
                  string _key38;
                  SimpleTypes _val39;
                  _key38 = iprot.ReadString();
                  _val39 = new SimpleTypes();
                  _val39.Read(iprot);
                  MapStringOfOne[_key38] = _val39;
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
                TMap _map40 = iprot.ReadMapBegin();
                for( int _i41 = 0; _i41 < _map40.Count; ++_i41)
                {
                  string _key42;
                  SimpleTypes _val43;
                  _key42 = iprot.ReadString();
                  _val43 = new SimpleTypes();
                  _val43.Read(iprot);
                  MapStringOfFive[_key42] = _val43;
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
                Mapi32Empty = new Dictionary<int, SimpleTypes>();
                TMap _map44 = iprot.ReadMapBegin();
                for( int _i45 = 0; _i45 < _map44.Count; ++_i45)
                {
                  int _key46;
                  SimpleTypes _val47;
                  // Int-keyed maps read their keys as 32-bit integers. The value is still a full
                  // nested struct.
                  _key46 = iprot.ReadI32();
                  _val47 = new SimpleTypes();
                  _val47.Read(iprot);
                  Mapi32Empty[_key46] = _val47;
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
                TMap _map48 = iprot.ReadMapBegin();
                for( int _i49 = 0; _i49 < _map48.Count; ++_i49)
                {
                  int _key50;
                  SimpleTypes _val51;
                  _key50 = iprot.ReadI32();
                  _val51 = new SimpleTypes();
                  _val51.Read(iprot);
                  Mapi32OfOne[_key50] = _val51;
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
                TMap _map52 = iprot.ReadMapBegin();
                for( int _i53 = 0; _i53 < _map52.Count; ++_i53)
                {
                  int _key54;
                  SimpleTypes _val55;
                  _key54 = iprot.ReadI32();
                  _val55 = new SimpleTypes();
                  _val55.Read(iprot);
                  Mapi32OfFive[_key54] = _val55;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are stepped over instead of rejected, so messages carrying extra fields
          // still parse.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Every field, whether handled or skipped, is closed before the next header is read.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The check runs only after ReadStructEnd, so the whole struct has been consumed even when
      // the message is rejected.
      if (!isset_aggregated)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes the struct in ascending ID order: the required field first, then each optional
    /// collection whose flag is set and whose value is not null, then the Stop marker that Read's
    /// loop waits for.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ThriftTestRequest");
      oprot.WriteStructBegin(struc);
      // A single TField instance is reused for every header. Name, Type and ID are overwritten
      // before each WriteFieldBegin.
      TField field = new TField();
      field.Name = "aggregated";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Written with no flag or null check because the field is required.
      Aggregated.Write(oprot);
      oprot.WriteFieldEnd();
      // Both conditions must hold. A flagged null is omitted, and an unflagged non-null list
      // written straight to the backing field is also omitted.
      if (ListEmpty != null && __isset.listEmpty) {
        field.Name = "listEmpty";
        field.Type = TType.List;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        {
          // The header declares the element type and the count up front. A reader uses that count
          // to know how many structs follow.
          oprot.WriteListBegin(new TList(TType.Struct, ListEmpty.Count));
          foreach (SimpleTypes _iter56 in ListEmpty)
          {
            _iter56.Write(oprot);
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
          foreach (SimpleTypes _iter57 in ListOfOne)
          {
            _iter57.Write(oprot);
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
          foreach (SimpleTypes _iter58 in ListOfFive)
          {
            _iter58.Write(oprot);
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
          // Sets are written like lists, and the element order is whatever THashSet enumeration
          // yields.
          oprot.WriteSetBegin(new TSet(TType.Struct, SetEmpty.Count));
          foreach (SimpleTypes _iter59 in SetEmpty)
          {
            _iter59.Write(oprot);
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
          foreach (SimpleTypes _iter60 in SetOfOne)
          {
            _iter60.Write(oprot);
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
          foreach (SimpleTypes _iter61 in SetOfFive)
          {
            _iter61.Write(oprot);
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
          // The map header carries the key type, the value type and the entry count. Each entry is
          // then written as key followed by value, which matches the order Read expects.
          oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, MapStringEmpty.Count));
          // The loop walks the keys and looks each value up again. Keys are unique in a
          // Dictionary, so the count written in the header equals the number of entries sent.
          foreach (string _iter62 in MapStringEmpty.Keys)
          {
            oprot.WriteString(_iter62);
            MapStringEmpty[_iter62].Write(oprot);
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
          foreach (string _iter63 in MapStringOfOne.Keys)
          {
            oprot.WriteString(_iter63);
            MapStringOfOne[_iter63].Write(oprot);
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
          foreach (string _iter64 in MapStringOfFive.Keys)
          {
            oprot.WriteString(_iter64);
            MapStringOfFive[_iter64].Write(oprot);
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
          // Int-keyed maps declare I32 keys here, which must agree with the ReadI32 calls in Read.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Mapi32Empty.Count));
          foreach (int _iter65 in Mapi32Empty.Keys)
          {
            oprot.WriteI32(_iter65);
            Mapi32Empty[_iter65].Write(oprot);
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
          foreach (int _iter66 in Mapi32OfOne.Keys)
          {
            oprot.WriteI32(_iter66);
            Mapi32OfOne[_iter66].Write(oprot);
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
          foreach (int _iter67 in Mapi32OfFive.Keys)
          {
            oprot.WriteI32(_iter67);
            Mapi32OfFive[_iter67].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Terminates the field sequence. Without it, Read on the other side would keep consuming
      // headers.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Builds a one-line text form for diagnostics. Nothing in Read or Write depends on it.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ThriftTestRequest(");
      __sb.Append("Aggregated: ");
      // The required value gets an explicit "<null>" placeholder. The collections below get no
      // such substitution.
      __sb.Append(Aggregated== null ? "<null>" : Aggregated.ToString());
      __sb.Append(",ListEmpty: ");
      // StringBuilder.Append(object) appends nothing for null. A null collection therefore shows
      // as its label followed directly by the next comma.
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
      // The last appended member. The closing parenthesis follows, matching the opening one in the
      // constructor text.
      __sb.Append(Mapi32OfFive);
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
