/*
 * Carries two optional strings, OauthVerifier and FbToken, as Thrift fields 1 and 2. Setters flag
 * each value in __isset. Read fills the properties through those setters, and Write sends only
 * strings that are both flagged and non-null.
 */
namespace ThriftProtocol {
  using System;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class LoginAuthorizeRequest : TAbstractBase, TBase {
    private string _oauthVerifier;
    private string _fbToken;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool oauthVerifier;
      public bool fbToken;
    }

    public LoginAuthorizeRequest() {
    }

    public string OauthVerifier {
      get {
        return _oauthVerifier;
      }
      set {
        __isset.oauthVerifier = true;
        this._oauthVerifier = value;
      }
    }

    public string FbToken {
      get {
        return _fbToken;
      }
      set {
        __isset.fbToken = true;
        this._fbToken = value;
      }
    }

    /// <summary>
    /// Assigning null still sets a flag, but Write also needs a non-null value, so a null string is
    /// simply not sent.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Either field may be missing, and the struct is accepted with both absent. A field with a
    /// non-string wire type is skipped without setting its flag.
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
              OauthVerifier = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              FbToken = iprot.ReadString();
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
      TStruct struc = new TStruct("LoginAuthorizeRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Field 1 goes before field 2. When neither qualifies, the output is just an empty struct
      // with a stop marker.
      if (OauthVerifier != null && __isset.oauthVerifier) {
        field.Name = "oauthVerifier";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(OauthVerifier);
        oprot.WriteFieldEnd();
      }
      if (FbToken != null && __isset.fbToken) {
        field.Name = "fbToken";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(FbToken);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Unset or null strings appear as empty text after their labels.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("LoginAuthorizeRequest(");
      __sb.Append("OauthVerifier: ");
      __sb.Append(OauthVerifier);
      __sb.Append(",FbToken: ");
      __sb.Append(FbToken);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
