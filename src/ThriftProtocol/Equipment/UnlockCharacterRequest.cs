/*
 * Holds one 32-bit character id as field 1 and serializes it through a Thrift protocol. Setting
 * CharacterId, either directly or through Read, marks it present, and Write sends it only when it
 * is marked.
 */
namespace ThriftProtocol.Equipment {
  using System;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class UnlockCharacterRequest : TAbstractBase, TBase {
    private int _characterId;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool characterId;
    }

    public UnlockCharacterRequest() {
    }

    public int CharacterId {
      get {
        return _characterId;
      }
      set {
        __isset.characterId = true;
        this._characterId = value;
      }
    }

    public Isset __isset;

    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // The ID alone selects the case. A field 1 with a non-I32 type is skipped just like an
        // unknown ID, so CharacterId keeps its previous value and flag.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              CharacterId = iprot.ReadI32();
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
      TStruct struc = new TStruct("UnlockCharacterRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // An int can't be null, so the flag is the only test: a fresh instance writes an empty
      // struct, while CharacterId = 0 writes the value 0.
      if (__isset.characterId) {
        field.Name = "characterId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CharacterId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("UnlockCharacterRequest(");
      __sb.Append("CharacterId: ");
      // An unset id prints as 0, the same as an explicit 0; check __isset to tell them apart.
      __sb.Append(CharacterId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
