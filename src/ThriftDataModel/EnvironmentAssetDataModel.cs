/*
 * Holds an environment name string (field 1) and an integer bundle id (field 2) and reads and
 * writes them as a Thrift struct. The property setters record presence in __isset. Write uses that
 * record to choose which fields go out, and Read fills the object through the same setters.
 * Unknown or mistyped fields in the input are skipped instead of failing, so the object keeps only
 * what it recognises.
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
  public class EnvironmentAssetDataModel : TAbstractBase, TBase
  {
    private string _environmentName;
    private int _bundleId;

    /// <summary>
    /// Presence flags. These are public and can be edited directly, which changes what Write emits
    /// without changing the stored values.
    /// </summary>
    public Isset __isset;

    public EnvironmentAssetDataModel(){
    }

    public string EnvironmentName {
      get {
        return _environmentName;
      }
      set {
        __isset.environmentName = true;
        this._environmentName = value;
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
      public bool environmentName;
      public bool bundleId;
    }

    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Loops over field headers until the Stop marker. Input that never sends Stop keeps this
        // loop reading until the protocol itself fails.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // Only a String-typed field 1 is taken as the name. Any other type under that ID is
            // skipped, and the previous name stays.
            if (field.Type == TType.String) {
              EnvironmentName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              BundleId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs other than 1 and 2 are discarded by type. This lets a peer send extra fields
          // without breaking the read.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EnvironmentAssetDataModel");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Both conditions must hold: a name set to null still has its flag raised, and writing it
      // would have no string to emit.
      if (EnvironmentName != null && __isset.environmentName) {
        field.Name = "environmentName";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(EnvironmentName);
        oprot.WriteFieldEnd();
      }
      if (__isset.bundleId) {
        field.Name = "bundleId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BundleId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Reports raw values regardless of flags. A null name contributes nothing after
    /// "EnvironmentName: ".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("EnvironmentAssetDataModel(");
      __sb.Append("EnvironmentName: ");
      __sb.Append(EnvironmentName);
      __sb.Append(",BundleId: ");
      __sb.Append(BundleId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
