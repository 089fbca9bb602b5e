/*
 * Carries one optional string, GiftId, as Thrift field 1. The setter flags it in __isset, and
 * Write sends it only when it is flagged and non-null. Read restores it through the setter, so the
 * flag is on again on arrival.
 */
namespace ThriftProtocol {
  using System;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class ClaimGiftRequest : TAbstractBase, TBase {
    private string _giftId;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool giftId;
    }

    public ClaimGiftRequest() {
    }

    public string GiftId {
      get {
        return _giftId;
      }
      set {
        __isset.giftId = true;
        this._giftId = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// Read starts from whatever state the instance holds. If the input lacks field 1, an earlier
    /// GiftId and its flag remain.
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
            if (field.Type == TType.String) {
              GiftId = iprot.ReadString();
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
      TStruct struc = new TStruct("ClaimGiftRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // A null GiftId is left out even when flagged, so a fresh reader ends with GiftId null and
      // its flag false.
      if (GiftId != null && __isset.giftId) {
        field.Name = "giftId";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(GiftId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("ClaimGiftRequest(");
      __sb.Append("GiftId: ");
      // A null GiftId appends nothing, giving "ClaimGiftRequest(GiftId: )".
      __sb.Append(GiftId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
