/*
 * Holds a single optional 32-bit claim count as field ID 1 for Thrift transport. The setter raises
 * __isset.claimCount, Read assigns through that setter, and Write emits the count only when the
 * flag is set.
 */
namespace ThriftProtocol {
  using System;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class GachaOfferState : TAbstractBase, TBase {
    private int _claimCount;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool claimCount;
    }

    public GachaOfferState() {
    }

    /// <summary>
    /// A count of 0 cannot be told apart from an unset count by value alone; __isset.claimCount
    /// records which it is.
    /// </summary>
    public int ClaimCount {
      get {
        return _claimCount;
      }
      set {
        __isset.claimCount = true;
        this._claimCount = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// Reads until Stop. Field 1 is accepted only as I32, and any other ID or type is skipped. If
    /// field 1 is absent, ClaimCount and its flag keep their previous state.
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
            if (field.Type == TType.I32) {
              ClaimCount = iprot.ReadI32();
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
      TStruct struc = new TStruct("GachaOfferState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // An unset count is left out instead of being written as 0. A reader that then gets no field
      // 1 keeps its own prior value.
      if (__isset.claimCount) {
        field.Name = "claimCount";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ClaimCount);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GachaOfferState(");
      __sb.Append("ClaimCount: ");
      // Prints 0 when the count was never set.
      __sb.Append(ClaimCount);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
