/*
 * Holds a campaign type and a campaign id, both strings, and reads or writes them as Thrift fields
 * 1 and 2. The setters flag presence in __isset. Write sends a string only when it is both flagged
 * and non-null, and ToString prints both regardless.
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
  public class GiftingCampaign : TAbstractBase, TBase
  {
    private string _campaignType;
    private string _campaignId;

    /// <summary>
    /// The setters raise these flags and Write reads them. Read never clears them, so reading into
    /// a used instance keeps a prior value that the stream omits.
    /// </summary>
    public Isset __isset;

    public GiftingCampaign(){
    }

    public string CampaignType {
      get {
        return _campaignType;
      }
      set {
        __isset.campaignType = true;
        this._campaignType = value;
      }
    }

    public string CampaignId {
      get {
        return _campaignId;
      }
      set {
        __isset.campaignId = true;
        this._campaignId = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool campaignType;
      public bool campaignId;
    }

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
        // A field sent with a non-string type, say an I32 in field 2, is skipped whole, leaving
        // CampaignId null and unflagged.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.String) {
              CampaignType = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              CampaignId = iprot.ReadString();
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
      TStruct struc = new TStruct("GiftingCampaign");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // A flagged null, which assigning null to the property produces, is left out rather than
      // written.
      if (CampaignType != null && __isset.campaignType) {
        field.Name = "campaignType";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CampaignType);
        oprot.WriteFieldEnd();
      }
      if (CampaignId != null && __isset.campaignId) {
        field.Name = "campaignId";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CampaignId);
        oprot.WriteFieldEnd();
      }
      // The stop marker closes the field list even if neither string was written.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GiftingCampaign(");
      __sb.Append("CampaignType: ");
      __sb.Append(CampaignType);
      __sb.Append(",CampaignId: ");
      __sb.Append(CampaignId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
