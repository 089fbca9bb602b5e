/*
 * Defines a Thrift struct with no fields. Write produces only the struct begin, the stop marker
 * and the struct end. Read drains and discards any fields until the stop marker, so decoding
 * succeeds whatever fields a sender includes.
 */
namespace ThriftProtocol {
  using System;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class MaintenanceMessageParams : TAbstractBase, TBase {

    public MaintenanceMessageParams() {
    }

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
          // Skipping by wire type keeps the reader positioned on the next field header, even for
          // nested values.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("MaintenanceMessageParams");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("MaintenanceMessageParams(");
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
