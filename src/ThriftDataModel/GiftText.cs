/*
 * Represents a Thrift struct with no fields. Read consumes and skips every incoming field until
 * the stop marker, so any content is discarded. Write emits only the struct frame and the stop
 * marker.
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
  public class GiftText : TAbstractBase, TBase
  {
    public GiftText(){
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
        // Every ID goes to default, so the whole struct is skipped field by field, including any
        // nested structs or containers.
        switch (field.ID)
        {
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("GiftText");
      oprot.WriteStructBegin(struc);
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GiftText(");
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
