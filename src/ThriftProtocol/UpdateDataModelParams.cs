/*
 * Carries a required URL string (field 1), an optional hash string (field 2) and an optional int
 * version (field 3) across a Thrift TProtocol. Read fills the properties from whichever fields
 * arrive with the expected wire types, skips the rest, and throws INVALID_DATA once the struct
 * ends if field 1 never came. Write always emits field 1, and emits each optional field only when
 * its setter has raised the matching __isset flag.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftProtocol
{
  [Serializable]
  public class UpdateDataModelParams : TAbstractBase, TBase
  {
    [Serializable]
    public struct Isset {
      public bool dataModelHash;
      public bool dataModelVersion;
    }

    /// <summary>
    /// Required: it has no __isset flag, Write always emits it, and Read throws when it is missing.
    /// </summary>
    public string DataModelUrl { get; set; }

    private string _dataModelHash;
    public string DataModelHash {
      get {
        return _dataModelHash;
      }
      set {
        this.__isset.dataModelHash = true;
        this._dataModelHash = value;
      }
    }

    /// <summary>
    /// An int cannot be null, so the __isset flag alone tells a deliberate 0 from a value never
    /// set; for this reason Write tests only the flag for this field.
    /// </summary>
    private int _dataModelVersion;
    public int DataModelVersion {
      get {
        return _dataModelVersion;
      }
      set {
        this.__isset.dataModelVersion = true;
        this._dataModelVersion = value;
      }
    }

    public Isset __isset;

    public UpdateDataModelParams() {
    }

    public UpdateDataModelParams(string dataModelUrl) : this() {
      this.DataModelUrl = dataModelUrl;
    }

    public void Read (TProtocol iprot)
    {
      bool isset_dataModelUrl = false;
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
              DataModelUrl = iprot.ReadString();
              isset_dataModelUrl = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              DataModelHash = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              // A version sent with any other wire type is skipped and leaves the flag unset.
              DataModelVersion = iprot.ReadI32();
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
      // Checked after ReadStructEnd, so a missing URL fails only once the whole struct is
      // consumed; a hash and version read before the failure remain on the instance.
      if (!isset_dataModelUrl)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("UpdateDataModelParams");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "dataModelUrl";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(DataModelUrl);
      oprot.WriteFieldEnd();
      if (DataModelHash != null && __isset.dataModelHash) {
        field.Name = "dataModelHash";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DataModelHash);
        oprot.WriteFieldEnd();
      }
      if (__isset.dataModelVersion) {
        field.Name = "dataModelVersion";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DataModelVersion);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("UpdateDataModelParams(");
      __sb.Append("DataModelUrl: ");
      __sb.Append(DataModelUrl);
      __sb.Append(",DataModelHash: ");
      __sb.Append(DataModelHash);
      __sb.Append(",DataModelVersion: ");
      // Prints 0 when the version was never set, because ToString ignores the flag.
      __sb.Append(DataModelVersion);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
