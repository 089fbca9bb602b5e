/*
 * Round-trips eighteen required scalar values through a Thrift struct: two bools, three each of
 * i16, i32 and i64, five doubles and two strings. Read matches each incoming field by ID and type
 * and skips anything else. After the struct ends, it throws INVALID_DATA if any of the eighteen
 * was not seen. Write always emits all eighteen in ascending ID order followed by a Stop marker,
 * so its output passes Read's checks. The object has no presence tracking of its own; presence
 * exists only as locals during Read.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftProtocol
{
  /// <summary>
  /// IDs are grouped by type: 1-2 bools, 20-22 i16, 30-32 i32, 40-42 i64, 50-54 doubles, 60-61
  /// strings. IDs in the gaps, such as 3 or 23, are not used, so Read skips any field sent with
  /// them.
  /// </summary>
  [Serializable]
  public class SimpleTypes : TAbstractBase, TBase
  {
    public bool BoolTrue { get; set; }

    public bool BoolFalse { get; set; }

    public short I16Zero { get; set; }

    public short I16PosHuge { get; set; }

    public short I16NegHuge { get; set; }

    public int I32Zero { get; set; }

    public int I32PosHuge { get; set; }

    public int I32NegHuge { get; set; }

    public long I64Zero { get; set; }

    public long I64PosHuge { get; set; }

    public long I64NegHuge { get; set; }

    /// <summary>
    /// Field 50. A value of 0.0 still counts as present in Read, since presence is judged by
    /// arrival on the wire, not by value.
    /// </summary>
    public double DoubleZero { get; set; }

    public double DoublePosOneThird { get; set; }

    public double DoubleNegOneThird { get; set; }

    public double DoublePosHuge { get; set; }

    public double DoubleNegHuge { get; set; }

    /// <summary>
    /// Field 60. An empty string counts as present, because Read's flag tracks that the field
    /// arrived, not what it contains.
    /// </summary>
    public string StringEmpty { get; set; }

    public string StringFooBar { get; set; }

    /// <summary>
    /// Leaves every property at its default: false, zero or null.
    /// </summary>
    public SimpleTypes() {
    }

    /// <summary>
    /// Takes all eighteen values positionally in ID order. Arguments of the same type, such as the
    /// three shorts or five doubles, can be swapped without a compile error.
    /// </summary>
    public SimpleTypes(bool boolTrue, bool boolFalse, short i16Zero, short i16PosHuge, short i16NegHuge, int i32Zero, int i32PosHuge, int i32NegHuge, long i64Zero, long i64PosHuge, long i64NegHuge, double doubleZero, double doublePosOneThird, double doubleNegOneThird, double doublePosHuge, double doubleNegHuge, string stringEmpty, string stringFooBar) : this() {
      this.BoolTrue = boolTrue;
      this.BoolFalse = boolFalse;
      this.I16Zero = i16Zero;
      this.I16PosHuge = i16PosHuge;
      this.I16NegHuge = i16NegHuge;
      this.I32Zero = i32Zero;
      this.I32PosHuge = i32PosHuge;
      this.I32NegHuge = i32NegHuge;
      this.I64Zero = i64Zero;
      this.I64PosHuge = i64PosHuge;
      this.I64NegHuge = i64NegHuge;
      this.DoubleZero = doubleZero;
      this.DoublePosOneThird = doublePosOneThird;
      this.DoubleNegOneThird = doubleNegOneThird;
      this.DoublePosHuge = doublePosHuge;
      this.DoubleNegHuge = doubleNegHuge;
      this.StringEmpty = stringEmpty;
      this.StringFooBar = stringFooBar;
    }

    public void Read (TProtocol iprot)
    {
      // One local flag per required field. These flags, not the object's current values, decide
      // whether the read succeeds, so reading into an object that already holds values still fails
      // if the stream lacks a field.
      bool isset_boolTrue = false;
      bool isset_boolFalse = false;
      bool isset_i16Zero = false;
      bool isset_i16PosHuge = false;
      bool isset_i16NegHuge = false;
      bool isset_i32Zero = false;
      bool isset_i32PosHuge = false;
      bool isset_i32NegHuge = false;
      bool isset_i64Zero = false;
      bool isset_i64PosHuge = false;
      bool isset_i64NegHuge = false;
      bool isset_doubleZero = false;
      bool isset_doublePosOneThird = false;
      bool isset_doubleNegOneThird = false;
      bool isset_doublePosHuge = false;
      bool isset_doubleNegHuge = false;
      bool isset_stringEmpty = false;
      bool isset_stringFooBar = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Each iteration reads one field header, whose ID and type select the case below.
        field = iprot.ReadFieldBegin();
        // Stop ends the struct and carries no value, so it is not followed by ReadFieldEnd.
        if (field.Type == TType.Stop) { 
          break;
        }
        // Order on the wire does not matter. Each case checks the type before reading, and a
        // repeated ID simply overwrites the earlier value.
        switch (field.ID)
        {
          case 1:
            // If field 1 arrives with a non-Bool type, it is skipped, isset_boolTrue stays false,
            // and the check after the loop throws.
            if (field.Type == TType.Bool) {
              BoolTrue = iprot.ReadBool();
              isset_boolTrue = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Bool) {
              BoolFalse = iprot.ReadBool();
              isset_boolFalse = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Example: if field 20 is written as I32 instead of I16, it is skipped rather than
          // narrowed, so isset_i16Zero stays false and Read throws INVALID_DATA.
          case 20:
            if (field.Type == TType.I16) {
              I16Zero = iprot.ReadI16();
              isset_i16Zero = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.I16) {
              I16PosHuge = iprot.ReadI16();
              isset_i16PosHuge = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.I16) {
              I16NegHuge = iprot.ReadI16();
              isset_i16NegHuge = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == TType.I32) {
              I32Zero = iprot.ReadI32();
              isset_i32Zero = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 31:
            if (field.Type == TType.I32) {
              I32PosHuge = iprot.ReadI32();
              isset_i32PosHuge = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 32:
            if (field.Type == TType.I32) {
              I32NegHuge = iprot.ReadI32();
              isset_i32NegHuge = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 40:
            if (field.Type == TType.I64) {
              I64Zero = iprot.ReadI64();
              isset_i64Zero = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 41:
            if (field.Type == TType.I64) {
              I64PosHuge = iprot.ReadI64();
              isset_i64PosHuge = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 42:
            if (field.Type == TType.I64) {
              I64NegHuge = iprot.ReadI64();
              isset_i64NegHuge = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Fields 50-54 must carry the Double type; an integer-typed value with one of these IDs
          // is skipped, not converted.
          case 50:
            if (field.Type == TType.Double) {
              DoubleZero = iprot.ReadDouble();
              isset_doubleZero = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 51:
            if (field.Type == TType.Double) {
              DoublePosOneThird = iprot.ReadDouble();
              isset_doublePosOneThird = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 52:
            if (field.Type == TType.Double) {
              DoubleNegOneThird = iprot.ReadDouble();
              isset_doubleNegOneThird = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 53:
            if (field.Type == TType.Double) {
              DoublePosHuge = iprot.ReadDouble();
              isset_doublePosHuge = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 54:
            if (field.Type == TType.Double) {
              DoubleNegHuge = iprot.ReadDouble();
              isset_doubleNegHuge = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Both string fields must carry the String type; any other type with ID 60 or 61 is
          // skipped and then reported missing.
          case 60:
            if (field.Type == TType.String) {
              StringEmpty = iprot.ReadString();
              isset_stringEmpty = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 61:
            if (field.Type == TType.String) {
              StringFooBar = iprot.ReadString();
              isset_stringFooBar = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs, such as 3 or 55, are skipped whole by TProtocolUtil.Skip, which also
          // consumes nested containers and structs, so the loop stays aligned on the next field
          // header.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called for every non-Stop field, including skipped ones, so each ReadFieldBegin is
        // paired with an end.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The checks run in ID order, and every failure raises the same INVALID_DATA exception, so
      // the exception does not say which field was missing. Properties read before the failure
      // keep their new values.
      if (!isset_boolTrue)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_boolFalse)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_i16Zero)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_i16PosHuge)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_i16NegHuge)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_i32Zero)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_i32PosHuge)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_i32NegHuge)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_i64Zero)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_i64PosHuge)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_i64NegHuge)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_doubleZero)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_doublePosOneThird)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_doubleNegOneThird)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_doublePosHuge)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_doubleNegHuge)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_stringEmpty)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_stringFooBar)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes every field unconditionally, in the same ID order as Read's cases. One TField
    /// instance is reused, with Name, Type and ID all reset before each header.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SimpleTypes");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // The name goes into the header, but Read matches only on ID and type, so a field still
      // round-trips if its name changes as long as its ID and type do not.
      field.Name = "boolTrue";
      field.Type = TType.Bool;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(BoolTrue);
      oprot.WriteFieldEnd();
      field.Name = "boolFalse";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(BoolFalse);
      oprot.WriteFieldEnd();
      field.Name = "i16Zero";
      field.Type = TType.I16;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      oprot.WriteI16(I16Zero);
      oprot.WriteFieldEnd();
      field.Name = "i16PosHuge";
      field.Type = TType.I16;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      oprot.WriteI16(I16PosHuge);
      oprot.WriteFieldEnd();
      field.Name = "i16NegHuge";
      field.Type = TType.I16;
      field.ID = 22;
      oprot.WriteFieldBegin(field);
      oprot.WriteI16(I16NegHuge);
      oprot.WriteFieldEnd();
      field.Name = "i32Zero";
      field.Type = TType.I32;
      field.ID = 30;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(I32Zero);
      oprot.WriteFieldEnd();
      field.Name = "i32PosHuge";
      field.Type = TType.I32;
      field.ID = 31;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(I32PosHuge);
      oprot.WriteFieldEnd();
      field.Name = "i32NegHuge";
      field.Type = TType.I32;
      field.ID = 32;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(I32NegHuge);
      oprot.WriteFieldEnd();
      field.Name = "i64Zero";
      field.Type = TType.I64;
      field.ID = 40;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(I64Zero);
      oprot.WriteFieldEnd();
      field.Name = "i64PosHuge";
      field.Type = TType.I64;
      field.ID = 41;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(I64PosHuge);
      oprot.WriteFieldEnd();
      field.Name = "i64NegHuge";
      field.Type = TType.I64;
      field.ID = 42;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(I64NegHuge);
      oprot.WriteFieldEnd();
      field.Name = "doubleZero";
      field.Type = TType.Double;
      field.ID = 50;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(DoubleZero);
      oprot.WriteFieldEnd();
      field.Name = "doublePosOneThird";
      field.Type = TType.Double;
      field.ID = 51;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(DoublePosOneThird);
      oprot.WriteFieldEnd();
      field.Name = "doubleNegOneThird";
      field.Type = TType.Double;
      field.ID = 52;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(DoubleNegOneThird);
      oprot.WriteFieldEnd();
      field.Name = "doublePosHuge";
      field.Type = TType.Double;
      field.ID = 53;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(DoublePosHuge);
      oprot.WriteFieldEnd();
      field.Name = "doubleNegHuge";
      field.Type = TType.Double;
      field.ID = 54;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(DoubleNegHuge);
      oprot.WriteFieldEnd();
      field.Name = "stringEmpty";
      field.Type = TType.String;
      field.ID = 60;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(StringEmpty);
      oprot.WriteFieldEnd();
      field.Name = "stringFooBar";
      field.Type = TType.String;
      field.ID = 61;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(StringFooBar);
      oprot.WriteFieldEnd();
      // Read's loop exits only when it meets this Stop marker.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Uses StringBuilder.Append overloads, so bools print as True or False, numbers follow the
    /// current culture's formatting, and a null string adds nothing after its label.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("SimpleTypes(");
      __sb.Append("BoolTrue: ");
      __sb.Append(this.BoolTrue);
      __sb.Append(",BoolFalse: ");
      __sb.Append(this.BoolFalse);
      __sb.Append(",I16Zero: ");
      __sb.Append(this.I16Zero);
      __sb.Append(",I16PosHuge: ");
      __sb.Append(this.I16PosHuge);
      __sb.Append(",I16NegHuge: ");
      __sb.Append(this.I16NegHuge);
      __sb.Append(",I32Zero: ");
      __sb.Append(this.I32Zero);
      __sb.Append(",I32PosHuge: ");
      __sb.Append(this.I32PosHuge);
      __sb.Append(",I32NegHuge: ");
      __sb.Append(this.I32NegHuge);
      __sb.Append(",I64Zero: ");
      __sb.Append(this.I64Zero);
      __sb.Append(",I64PosHuge: ");
      __sb.Append(this.I64PosHuge);
      __sb.Append(",I64NegHuge: ");
      __sb.Append(this.I64NegHuge);
      __sb.Append(",DoubleZero: ");
      __sb.Append(this.DoubleZero);
      __sb.Append(",DoublePosOneThird: ");
      __sb.Append(this.DoublePosOneThird);
      __sb.Append(",DoubleNegOneThird: ");
      __sb.Append(this.DoubleNegOneThird);
      __sb.Append(",DoublePosHuge: ");
      __sb.Append(this.DoublePosHuge);
      __sb.Append(",DoubleNegHuge: ");
      __sb.Append(this.DoubleNegHuge);
      __sb.Append(",StringEmpty: ");
      __sb.Append(this.StringEmpty);
      __sb.Append(",StringFooBar: ");
      __sb.Append(this.StringFooBar);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
