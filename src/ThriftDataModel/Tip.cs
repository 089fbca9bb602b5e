/*
 * Holds a tip with an integer ID, a title and a body, and serialises it over a Thrift protocol.
 * Each setter marks its field in __isset, and Read assigns through the setters, so received fields
 * end up marked. Write emits marked fields in ID order, dropping strings that are null.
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
  public class Tip : TAbstractBase, TBase
  {
    private int _tipId;
    private string _tipTitle;
    private string _tipBody;

    /// <summary>
    /// Flags start false and are only raised by setters. Write relies on them to decide which
    /// fields go on the wire.
    /// </summary>
    public Isset __isset;

    public Tip(){
    }

    public int TipId {
      get {
        return _tipId;
      }
      set {
        // Raised for any value, so TipId = 0 is later written rather than treated as absent.
        __isset.tipId = true;
        this._tipId = value;
      }
    }

    public string TipTitle {
      get {
        return _tipTitle;
      }
      set {
        __isset.tipTitle = true;
        this._tipTitle = value;
      }
    }

    public string TipBody {
      get {
        return _tipBody;
      }
      set {
        __isset.tipBody = true;
        this._tipBody = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool tipId;
      public bool tipTitle;
      public bool tipBody;
    }

    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Read stops at the first Stop field. Fields may come in any order, and duplicates
        // overwrite.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              TipId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              TipTitle = iprot.ReadString();
            } else { 
              // A title carrying another wire type is skipped, leaving TipTitle and its flag as
              // they were.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              TipBody = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Unrecognised IDs are consumed and ignored, so a stream with additional fields still
            // reads.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Tip");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.tipId) {
        field.Name = "tipId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TipId);
        oprot.WriteFieldEnd();
      }
      // Both conditions are needed: a title assigned null is flagged but still omitted.
      if (TipTitle != null && __isset.tipTitle) {
        field.Name = "tipTitle";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(TipTitle);
        oprot.WriteFieldEnd();
      }
      if (TipBody != null && __isset.tipBody) {
        field.Name = "tipBody";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(TipBody);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Flags are ignored here. For example, new Tip { TipId = 7 } prints "Tip(TipId: 7,TipTitle:
    /// ,TipBody: )".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Tip(");
      __sb.Append("TipId: ");
      __sb.Append(TipId);
      __sb.Append(",TipTitle: ");
      __sb.Append(TipTitle);
      __sb.Append(",TipBody: ");
      __sb.Append(TipBody);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
