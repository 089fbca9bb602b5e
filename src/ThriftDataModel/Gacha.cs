/*
 * Describes one gacha as ten Thrift fields: integer IDs 1, 8, 9 and 10, and string IDs 2 through
 * 7. It serialises them to and from a protocol stream. Every setter raises its own flag in
 * __isset. Write walks the fields in ID order and emits only those that are flagged, with strings
 * also required to be non-null. Read walks incoming headers, matches each ID and wire type to a
 * property, and assigns through the setter, so the flags afterwards describe exactly what the
 * stream contained on top of anything already set.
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
  public class Gacha : TAbstractBase, TBase
  {
    private int _gachaId;
    private string _name;
    private string _description;
    private string _asset;
    private string _detailsURL;
    /// <summary>
    /// StartAt and EndAt are kept as raw strings. Nothing here parses or checks them, so their
    /// format and their order relative to each other depend entirely on the sender.
    /// </summary>
    private string _startAt;
    private string _endAt;
    /// <summary>
    /// CountDown, DisplayOrder and BundleId are plain 32-bit integers with no range checks on read
    /// or write.
    /// </summary>
    private int _countDown;
    private int _displayOrder;
    private int _bundleId;

    /// <summary>
    /// One flag per property, named after the field. Write's conditions depend on these names
    /// lining up with the setters that raise them.
    /// </summary>
    public Isset __isset;

    public Gacha(){
    }

    public int GachaId {
      get {
        return _gachaId;
      }
      set {
        __isset.gachaId = true;
        this._gachaId = value;
      }
    }

    public string Name {
      get {
        return _name;
      }
      set {
        __isset.name = true;
        this._name = value;
      }
    }

    public string Description {
      get {
        return _description;
      }
      set {
        __isset.description = true;
        this._description = value;
      }
    }

    public string Asset {
      get {
        return _asset;
      }
      set {
        __isset.asset = true;
        this._asset = value;
      }
    }

    public string DetailsURL {
      get {
        return _detailsURL;
      }
      set {
        __isset.detailsURL = true;
        this._detailsURL = value;
      }
    }

    public string StartAt {
      get {
        return _startAt;
      }
      set {
        __isset.startAt = true;
        this._startAt = value;
      }
    }

    public string EndAt {
      get {
        return _endAt;
      }
      set {
        __isset.endAt = true;
        this._endAt = value;
      }
    }

    public int CountDown {
      get {
        return _countDown;
      }
      set {
        __isset.countDown = true;
        this._countDown = value;
      }
    }

    public int DisplayOrder {
      get {
        return _displayOrder;
      }
      set {
        __isset.displayOrder = true;
        this._displayOrder = value;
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
      public bool gachaId;
      public bool name;
      public bool description;
      public bool asset;
      public bool detailsURL;
      public bool startAt;
      public bool endAt;
      public bool countDown;
      public bool displayOrder;
      public bool bundleId;
    }

    /// <summary>
    /// Reads headers until Stop and dispatches on the field ID. A known ID with the wrong wire type
    /// is skipped just like an unknown ID. A field that appears twice is assigned twice, and the
    /// last value wins.
    /// </summary>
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
        switch (field.ID)
        {
          case 1:
            // IDs 1, 8, 9 and 10 require I32. IDs 2 to 7 require String.
            if (field.Type == TType.I32) {
              GachaId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Description = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              Asset = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              DetailsURL = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.String) {
              StartAt = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.String) {
              EndAt = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              CountDown = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              DisplayOrder = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              BundleId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unrecognised IDs are skipped by their declared type. This consumes nested structs and
          // containers whole, so the next header is read from the right place.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits fields in ascending ID order, then a stop marker. For example, an instance with only
    /// GachaId = 5 and Name = "x" assigned writes field 1 (I32 5), then field 2 (String "x"), then
    /// Stop. The other eight fields are omitted.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Gacha");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field. Each block overwrites Name, Type and ID before
      // WriteFieldBegin, so no values carry over from the previous field.
      TField field = new TField();
      if (__isset.gachaId) {
        field.Name = "gachaId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GachaId);
        oprot.WriteFieldEnd();
      }
      // String fields need both a non-null value and a raised flag. Assigning null sets the flag,
      // so the null test alone keeps that field out.
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (Description != null && __isset.description) {
        field.Name = "description";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Description);
        oprot.WriteFieldEnd();
      }
      if (Asset != null && __isset.asset) {
        field.Name = "asset";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Asset);
        oprot.WriteFieldEnd();
      }
      if (DetailsURL != null && __isset.detailsURL) {
        field.Name = "detailsURL";
        field.Type = TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DetailsURL);
        oprot.WriteFieldEnd();
      }
      if (StartAt != null && __isset.startAt) {
        field.Name = "startAt";
        field.Type = TType.String;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(StartAt);
        oprot.WriteFieldEnd();
      }
      if (EndAt != null && __isset.endAt) {
        field.Name = "endAt";
        field.Type = TType.String;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(EndAt);
        oprot.WriteFieldEnd();
      }
      // Integer fields depend only on the flag. An explicit CountDown = 0 is written, while a
      // CountDown that was never assigned is not.
      if (__isset.countDown) {
        field.Name = "countDown";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CountDown);
        oprot.WriteFieldEnd();
      }
      if (__isset.displayOrder) {
        field.Name = "displayOrder";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DisplayOrder);
        oprot.WriteFieldEnd();
      }
      if (__isset.bundleId) {
        field.Name = "bundleId";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BundleId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists all ten values in ID order whatever their flags say. Unset integers print as 0, and
    /// null strings print as nothing.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Gacha(");
      __sb.Append("GachaId: ");
      __sb.Append(GachaId);
      __sb.Append(",Name: ");
      __sb.Append(Name);
      __sb.Append(",Description: ");
      __sb.Append(Description);
      __sb.Append(",Asset: ");
      __sb.Append(Asset);
      __sb.Append(",DetailsURL: ");
      __sb.Append(DetailsURL);
      __sb.Append(",StartAt: ");
      __sb.Append(StartAt);
      __sb.Append(",EndAt: ");
      __sb.Append(EndAt);
      __sb.Append(",CountDown: ");
      __sb.Append(CountDown);
      __sb.Append(",DisplayOrder: ");
      __sb.Append(DisplayOrder);
      __sb.Append(",BundleId: ");
      __sb.Append(BundleId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
