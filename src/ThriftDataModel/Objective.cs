/*
 * Represents an objective with a type, a count, a character number and a description, and reads
 * and writes it as a Thrift struct. The type travels as its 32-bit number, converted by casts in
 * Read and Write. Setters raise __isset flags, Write emits flagged fields in ID order 1 to 4, and
 * Read assigns incoming fields through the setters.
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
  public class Objective : TAbstractBase, TBase
  {
    private ThriftProtocol.ObjectiveType _type;
    private int _count;
    private int _useCharacter;
    private string _description;

    /// <summary>
    /// Public struct field; flags can be flipped directly to include or omit a field on the next
    /// Write.
    /// </summary>
    public Isset __isset;

    public Objective(){
    }

    /// <summary>
    /// Assigning any value, including the default, flags the type so Write sends it as field 1.
    /// </summary>
    public ThriftProtocol.ObjectiveType Type {
      get {
        return _type;
      }
      set {
        __isset.type = true;
        this._type = value;
      }
    }

    public int Count {
      get {
        return _count;
      }
      set {
        __isset.count = true;
        this._count = value;
      }
    }

    public int UseCharacter {
      get {
        return _useCharacter;
      }
      set {
        __isset.useCharacter = true;
        this._useCharacter = value;
      }
    }

    public string Description {
      get {
        return _description;
      }
      set {
        __isset.description = true;
        this._description = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool type;
      public bool count;
      public bool useCharacter;
      public bool description;
    }

    /// <summary>
    /// Loops over headers until Stop; IDs 1 to 3 need I32 and ID 4 needs a string, otherwise the
    /// value is skipped. Absent fields keep their prior values and flags.
    /// </summary>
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
          // Example: field 1 arriving as I32 2 is cast and stored as the ObjectiveType with number
          // 2, while a field 1 sent as a string is skipped instead.
          case 1:
            if (field.Type == TType.I32) {
              Type = (ThriftProtocol.ObjectiveType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Count = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              UseCharacter = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              Description = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped so later fields still load.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Objective");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.type) {
        field.Name = "type";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // Cast back to int so Write and Read agree on the 32-bit wire form.
        oprot.WriteI32((int)Type);
        oprot.WriteFieldEnd();
      }
      if (__isset.count) {
        field.Name = "count";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Count);
        oprot.WriteFieldEnd();
      }
      if (__isset.useCharacter) {
        field.Name = "useCharacter";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(UseCharacter);
        oprot.WriteFieldEnd();
      }
      // A flagged null description is omitted, not written as empty.
      if (Description != null && __isset.description) {
        field.Name = "description";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Description);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every value whatever its flag; Type is appended through its ToString, and a null
    /// Description adds nothing after its label.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Objective(");
      __sb.Append("Type: ");
      __sb.Append(Type);
      __sb.Append(",Count: ");
      __sb.Append(Count);
      __sb.Append(",UseCharacter: ");
      __sb.Append(UseCharacter);
      __sb.Append(",Description: ");
      __sb.Append(Description);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
