/*
 * Models one gacha offer as fourteen Thrift fields. IDs 1 to 8 and 14 are integers, and IDs 9 to
 * 13 are strings, all moved to and from a protocol stream. Every property setter raises a flag in
 * __isset. Read assigns through those setters, so the flags end up recording what was received.
 * Write emits only flagged fields, in ascending ID order, and strings must also be non-null.
 * ToString ignores the flags and prints every stored value.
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
  public class GachaOffer : TAbstractBase, TBase
  {
    private int _gachaOfferId;
    private int _gachaId;
    private int _currencyId;
    /// <summary>
    /// Price, PaymentType and OfferClaimLimit are bare 32-bit integers. No units, enum mapping or
    /// limits are applied to them here.
    /// </summary>
    private int _price;
    private int _displayOrder;
    private int _paymentType;
    private int _offerClaimLimit;
    private int _gachaWeightId;
    /// <summary>
    /// Name, Description, SKU, StartAt and EndAt are stored exactly as received, and no parsing or
    /// validation happens in this class.
    /// </summary>
    private string _name;
    private string _description;
    private string _SKU;
    private string _startAt;
    private string _endAt;
    /// <summary>
    /// Field 14. It sits after the string fields in ID order even though it is an integer.
    /// </summary>
    private int _stepUpOrder;

    /// <summary>
    /// One flag per property. The SKU flag shares the property's uppercase spelling, so any rename
    /// has to keep the setter, this struct and Write's condition in step.
    /// </summary>
    public Isset __isset;

    public GachaOffer(){
    }

    public int GachaOfferId {
      get {
        return _gachaOfferId;
      }
      set {
        __isset.gachaOfferId = true;
        this._gachaOfferId = value;
      }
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

    public int CurrencyId {
      get {
        return _currencyId;
      }
      set {
        __isset.currencyId = true;
        this._currencyId = value;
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

    public int DisplayOrder {
      get {
        return _displayOrder;
      }
      set {
        __isset.displayOrder = true;
        this._displayOrder = value;
      }
    }

    public int PaymentType {
      get {
        return _paymentType;
      }
      set {
        __isset.paymentType = true;
        this._paymentType = value;
      }
    }

    public int OfferClaimLimit {
      get {
        return _offerClaimLimit;
      }
      set {
        __isset.offerClaimLimit = true;
        this._offerClaimLimit = value;
      }
    }

    public int GachaWeightId {
      get {
        return _gachaWeightId;
      }
      set {
        __isset.gachaWeightId = true;
        this._gachaWeightId = value;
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

    public string SKU {
      get {
        return _SKU;
      }
      set {
        __isset.SKU = true;
        this._SKU = value;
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

    public int StepUpOrder {
      get {
        return _stepUpOrder;
      }
      set {
        __isset.stepUpOrder = true;
        this._stepUpOrder = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool gachaOfferId;
      public bool gachaId;
      public bool currencyId;
      public bool price;
      public bool displayOrder;
      public bool paymentType;
      public bool offerClaimLimit;
      public bool gachaWeightId;
      public bool name;
      public bool description;
      public bool SKU;
      public bool startAt;
      public bool endAt;
      public bool stepUpOrder;
    }

    /// <summary>
    /// Reads headers until Stop and matches each ID and wire type to a setter. Fields the stream
    /// omits keep their earlier values and flags. A repeated ID is assigned again, and the last
    /// value wins.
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
            // IDs 1 to 8 and 14 require I32, and IDs 9 to 13 require String. A mismatched type is
            // skipped, and the property keeps its prior value.
            if (field.Type == TType.I32) {
              GachaOfferId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              GachaId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              CurrencyId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              Price = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              DisplayOrder = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              PaymentType = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              OfferClaimLimit = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              GachaWeightId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.String) {
              Description = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.String) {
              SKU = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.String) {
              StartAt = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.String) {
              EndAt = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.I32) {
              StepUpOrder = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are consumed by type, including nested structs and containers, so
          // unexpected data from a sender is dropped without failing the read.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes flagged fields from ID 1 to 14, then Stop. For example, an offer with GachaOfferId =
    /// 3, Price = 100 and SKU = "a" assigned emits field 1 (I32 3), field 4 (I32 100) and field 11
    /// (String "a"), and nothing else before Stop.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("GachaOffer");
      oprot.WriteStructBegin(struc);
      // A single TField is reused. Every block resets Name, Type and ID before WriteFieldBegin, so
      // reordering blocks cannot leave a stale header.
      TField field = new TField();
      if (__isset.gachaOfferId) {
        field.Name = "gachaOfferId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GachaOfferId);
        oprot.WriteFieldEnd();
      }
      if (__isset.gachaId) {
        field.Name = "gachaId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GachaId);
        oprot.WriteFieldEnd();
      }
      if (__isset.currencyId) {
        field.Name = "currencyId";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CurrencyId);
        oprot.WriteFieldEnd();
      }
      // Integer fields depend only on their flag. An explicit Price = 0 is emitted, while a Price
      // that was never assigned is left out.
      if (__isset.price) {
        field.Name = "price";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Price);
        oprot.WriteFieldEnd();
      }
      if (__isset.displayOrder) {
        field.Name = "displayOrder";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DisplayOrder);
        oprot.WriteFieldEnd();
      }
      if (__isset.paymentType) {
        field.Name = "paymentType";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PaymentType);
        oprot.WriteFieldEnd();
      }
      if (__isset.offerClaimLimit) {
        field.Name = "offerClaimLimit";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(OfferClaimLimit);
        oprot.WriteFieldEnd();
      }
      if (__isset.gachaWeightId) {
        field.Name = "gachaWeightId";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GachaWeightId);
        oprot.WriteFieldEnd();
      }
      // String fields need a raised flag and a non-null value. Setting Name to null raises the
      // flag, and this check keeps that null from being written.
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (Description != null && __isset.description) {
        field.Name = "description";
        field.Type = TType.String;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Description);
        oprot.WriteFieldEnd();
      }
      // The wire name "SKU" is uppercase like the property. Readers that match by ID are
      // unaffected, since Read dispatches on field.ID alone.
      if (SKU != null && __isset.SKU) {
        field.Name = "SKU";
        field.Type = TType.String;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SKU);
        oprot.WriteFieldEnd();
      }
      if (StartAt != null && __isset.startAt) {
        field.Name = "startAt";
        field.Type = TType.String;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(StartAt);
        oprot.WriteFieldEnd();
      }
      if (EndAt != null && __isset.endAt) {
        field.Name = "endAt";
        field.Type = TType.String;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(EndAt);
        oprot.WriteFieldEnd();
      }
      // StepUpOrder goes out last to follow ID order. Putting it elsewhere would only change where
      // field 14 appears in the byte stream.
      if (__isset.stepUpOrder) {
        field.Name = "stepUpOrder";
        field.Type = TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StepUpOrder);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all fourteen values in ID order regardless of flags. Unassigned integers show 0, and
    /// null strings add nothing after their label.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GachaOffer(");
      __sb.Append("GachaOfferId: ");
      __sb.Append(GachaOfferId);
      __sb.Append(",GachaId: ");
      __sb.Append(GachaId);
      __sb.Append(",CurrencyId: ");
      __sb.Append(CurrencyId);
      __sb.Append(",Price: ");
      __sb.Append(Price);
      __sb.Append(",DisplayOrder: ");
      __sb.Append(DisplayOrder);
      __sb.Append(",PaymentType: ");
      __sb.Append(PaymentType);
      __sb.Append(",OfferClaimLimit: ");
      __sb.Append(OfferClaimLimit);
      __sb.Append(",GachaWeightId: ");
      __sb.Append(GachaWeightId);
      __sb.Append(",Name: ");
      __sb.Append(Name);
      __sb.Append(",Description: ");
      __sb.Append(Description);
      __sb.Append(",SKU: ");
      __sb.Append(SKU);
      __sb.Append(",StartAt: ");
      __sb.Append(StartAt);
      __sb.Append(",EndAt: ");
      __sb.Append(EndAt);
      __sb.Append(",StepUpOrder: ");
      __sb.Append(StepUpOrder);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
