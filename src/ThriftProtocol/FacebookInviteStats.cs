/*
 * Carries an optional 64-bit SenderIxdalorId (ID 1) and an optional SenderFacebookId string (ID 2)
 * over a Thrift protocol. Read fills the fields through setters that raise the matching __isset
 * flags. Write emits each field only when its flag is set, and for the string also only when it is
 * non-null. The flags, not the values, mark which fields were actually present.
 */
namespace ThriftProtocol {
  using System;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class FacebookInviteStats : TAbstractBase, TBase {
    private long _senderIxdalorId;
    private string _senderFacebookId;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool senderIxdalorId;
      public bool senderFacebookId;
    }

    public FacebookInviteStats() {
    }

    /// <summary>
    /// Because long is a value type, it reads as 0 until assigned. Only __isset.senderIxdalorId
    /// tells whether a 0 was set deliberately.
    /// </summary>
    public long SenderIxdalorId {
      get {
        return _senderIxdalorId;
      }
      set {
        __isset.senderIxdalorId = true;
        this._senderIxdalorId = value;
      }
    }

    public string SenderFacebookId {
      get {
        return _senderFacebookId;
      }
      set {
        __isset.senderFacebookId = true;
        this._senderFacebookId = value;
      }
    }

    public Isset __isset;

    /// <summary>
    /// Reads field headers until Stop and skips unknown IDs and mismatched types. Fields that are
    /// not present in the stream keep their previous values and flags.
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
            // Only an I64 wire type is accepted. For example, an ID sent as I32 is skipped and
            // leaves SenderIxdalorId unchanged and unflagged.
            if (field.Type == TType.I64) {
              SenderIxdalorId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              SenderFacebookId = iprot.ReadString();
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
      TStruct struc = new TStruct("FacebookInviteStats");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // A long cannot be null, so the flag alone decides. An ID that was never set is left out
      // instead of being sent as 0.
      if (__isset.senderIxdalorId) {
        field.Name = "senderIxdalorId";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(SenderIxdalorId);
        oprot.WriteFieldEnd();
      }
      // The string needs both checks, because assigning null through the setter still raises its
      // flag.
      if (SenderFacebookId != null && __isset.senderFacebookId) {
        field.Name = "senderFacebookId";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SenderFacebookId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("FacebookInviteStats(");
      __sb.Append("SenderIxdalorId: ");
      // An unset ID prints as the default 0, so this output cannot distinguish an unset ID from a
      // zero.
      __sb.Append(SenderIxdalorId);
      __sb.Append(",SenderFacebookId: ");
      __sb.Append(SenderFacebookId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
