/*
 * Holds five optional values as Thrift fields 1 to 5: an OauthToken string, a DataModelVersion
 * integer, DataModelHash and DataModelUrl strings, and a LoginNetworkResponseTime integer. Setters
 * raise __isset flags. Read assigns through the setters for each recognized field with the
 * expected wire type. Write emits flagged fields in ID order and also requires strings to be
 * non-null.
 */
namespace ThriftProtocol {
  using System;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class LoginResponse : TAbstractBase, TBase {
    private string _oauthToken;
    private int _dataModelVersion;
    private string _dataModelHash;
    private string _dataModelUrl;
    private int _loginNetworkResponseTime;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool oauthToken;
      public bool dataModelVersion;
      public bool dataModelHash;
      public bool dataModelUrl;
      public bool loginNetworkResponseTime;
    }

    public LoginResponse() {
    }

    public string OauthToken {
      get {
        return _oauthToken;
      }
      set {
        __isset.oauthToken = true;
        this._oauthToken = value;
      }
    }

    public int DataModelVersion {
      get {
        return _dataModelVersion;
      }
      set {
        __isset.dataModelVersion = true;
        this._dataModelVersion = value;
      }
    }

    public string DataModelHash {
      get {
        return _dataModelHash;
      }
      set {
        __isset.dataModelHash = true;
        this._dataModelHash = value;
      }
    }

    public string DataModelUrl {
      get {
        return _dataModelUrl;
      }
      set {
        __isset.dataModelUrl = true;
        this._dataModelUrl = value;
      }
    }

    public int LoginNetworkResponseTime {
      get {
        return _loginNetworkResponseTime;
      }
      set {
        __isset.loginNetworkResponseTime = true;
        this._loginNetworkResponseTime = value;
      }
    }

    /// <summary>
    /// Flags record assignment only and nothing resets them, so reading into a reused instance
    /// keeps flags and values from earlier reads for fields the new stream omits.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Unknown IDs, and known IDs with the wrong wire type, are skipped. For example, a peer that
    /// sends field 2 as a string leaves DataModelVersion and its flag unchanged.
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
              // The string read here becomes OauthToken as received, with no check for empty text.
              OauthToken = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              // Reaching this assignment flags the version even when it is 0, so a received 0 is
              // written back out by Write rather than dropped.
              DataModelVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              DataModelHash = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              DataModelUrl = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              // Same pattern as field 2: a correctly typed I32 sets both the value and its flag.
              LoginNetworkResponseTime = iprot.ReadI32();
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
      TStruct struc = new TStruct("LoginResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (OauthToken != null && __isset.oauthToken) {
        field.Name = "oauthToken";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(OauthToken);
        oprot.WriteFieldEnd();
      }
      // Integer fields are written whenever flagged; a value type needs no null check.
      if (__isset.dataModelVersion) {
        field.Name = "dataModelVersion";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DataModelVersion);
        oprot.WriteFieldEnd();
      }
      // The hash and URL are independent: either can be sent without the other, and a null one is
      // omitted even if flagged.
      if (DataModelHash != null && __isset.dataModelHash) {
        field.Name = "dataModelHash";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DataModelHash);
        oprot.WriteFieldEnd();
      }
      if (DataModelUrl != null && __isset.dataModelUrl) {
        field.Name = "dataModelUrl";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DataModelUrl);
        oprot.WriteFieldEnd();
      }
      if (__isset.loginNetworkResponseTime) {
        field.Name = "loginNetworkResponseTime";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(LoginNetworkResponseTime);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all five values regardless of flags, so unset integers appear as 0 and unset strings
    /// as empty text.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("LoginResponse(");
      __sb.Append("OauthToken: ");
      __sb.Append(OauthToken);
      __sb.Append(",DataModelVersion: ");
      __sb.Append(DataModelVersion);
      __sb.Append(",DataModelHash: ");
      __sb.Append(DataModelHash);
      __sb.Append(",DataModelUrl: ");
      __sb.Append(DataModelUrl);
      __sb.Append(",LoginNetworkResponseTime: ");
      __sb.Append(LoginNetworkResponseTime);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
