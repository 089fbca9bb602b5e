/*
 * Describes a modifier with three strings (type, name, unit) and a double amount, and serializes
 * them as Thrift fields 1 to 4. Setters mark presence in __isset, and Read assigns through those
 * setters. Write emits a field only when it is flagged and, for the strings, also non-null.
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
  public class GearMod : TAbstractBase, TBase
  {
    private string _type;
    private string _name;
    private string _unit;
    private double _amount;

    public Isset __isset;

    public GearMod(){
    }

    public string Type {
      get {
        return _type;
      }
      // Assigning null still sets the flag. Write then omits the field because of its null check,
      // so the flag alone does not guarantee output.
      set {
        __isset.type = true;
        this._type = value;
      }
    }

    public string Name {
      get {
        return _name;
      }
      set {
        __isset.name = true;
        this._name = value;
      }
    }

    public string Unit {
      get {
        return _unit;
      }
      set {
        __isset.unit = true;
        this._unit = value;
      }
    }

    public double Amount {
      get {
        return _amount;
      }
      set {
        __isset.amount = true;
        this._amount = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool type;
      public bool name;
      public bool unit;
      public bool amount;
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
        switch (field.ID)
        {
          case 1:
            // Each case accepts only its declared wire type: String for IDs 1 to 3 and Double for
            // ID 4. An amount sent as I32 is skipped, and Amount stays 0.0 with its flag false.
            if (field.Type == TType.String) {
              Type = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Unit = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Double) {
              Amount = iprot.ReadDouble();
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
      TStruct struc = new TStruct("GearMod");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Strings need both tests, so a flagged but null Type is left out instead of being passed to
      // WriteString.
      if (Type != null && __isset.type) {
        field.Name = "type";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Type);
        oprot.WriteFieldEnd();
      }
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (Unit != null && __isset.unit) {
        field.Name = "unit";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Unit);
        oprot.WriteFieldEnd();
      }
      // Amount has no null state, so the flag is the only test. An explicitly set 0.0 is still
      // written.
      if (__isset.amount) {
        field.Name = "amount";
        field.Type = TType.Double;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Amount);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every value regardless of flags. A null string appends nothing, so an unset Type
    /// shows as "Type: " with no text. Amount is formatted with the current culture's number
    /// format.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GearMod(");
      __sb.Append("Type: ");
      __sb.Append(Type);
      __sb.Append(",Name: ");
      __sb.Append(Name);
      __sb.Append(",Unit: ");
      __sb.Append(Unit);
      __sb.Append(",Amount: ");
      __sb.Append(Amount);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
