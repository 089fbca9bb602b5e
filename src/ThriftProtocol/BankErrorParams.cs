/*
 * Carries an error code and an error message and serialises them over a Thrift protocol. Setters
 * mark each field in __isset. Read fills the fields through those setters, and Write emits only
 * marked fields, also skipping a null message. Both fields are optional: a struct with neither
 * present reads without error.
 */
namespace ThriftProtocol {
  using System;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class BankErrorParams : TAbstractBase, TBase {
    private int _ixdalorErrorCode;
    private string _ixdalorErrorMsg;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool ixdalorErrorCode;
      public bool ixdalorErrorMsg;
    }

    public BankErrorParams() {
    }

    /// <summary>
    /// The code is an int, so a set 0 and an absent code look the same through the getter. Only
    /// __isset.ixdalorErrorCode tells them apart.
    /// </summary>
    public int IxdalorErrorCode {
      get {
        return _ixdalorErrorCode;
      }
      set {
        __isset.ixdalorErrorCode = true;
        this._ixdalorErrorCode = value;
      }
    }

    public string IxdalorErrorMsg {
      get {
        return _ixdalorErrorMsg;
      }
      set {
        // Marked even when null is assigned, but Write still needs a non-null string to emit field
        // 2.
        __isset.ixdalorErrorMsg = true;
        this._ixdalorErrorMsg = value;
      }
    }

    /// <summary>
    /// This field sits after the properties that write to it, but as a default-initialised struct
    /// it starts with both flags false either way.
    /// </summary>
    public Isset __isset;

    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Continues until the Stop field. A repeated ID overwrites the earlier value.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              IxdalorErrorCode = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              IxdalorErrorMsg = iprot.ReadString();
            } else { 
              // A message with a non-string wire type is skipped, so IxdalorErrorMsg and its flag
              // keep their prior state.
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
      TStruct struc = new TStruct("BankErrorParams");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // A flagged code is written even when it is 0.
      if (__isset.ixdalorErrorCode) {
        field.Name = "ixdalorErrorCode";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(IxdalorErrorCode);
        oprot.WriteFieldEnd();
      }
      if (IxdalorErrorMsg != null && __isset.ixdalorErrorMsg) {
        field.Name = "ixdalorErrorMsg";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(IxdalorErrorMsg);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// For example, new BankErrorParams { IxdalorErrorCode = 5 } prints
    /// "BankErrorParams(IxdalorErrorCode: 5,IxdalorErrorMsg: )".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("BankErrorParams(");
      __sb.Append("IxdalorErrorCode: ");
      __sb.Append(IxdalorErrorCode);
      __sb.Append(",IxdalorErrorMsg: ");
      __sb.Append(IxdalorErrorMsg);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
