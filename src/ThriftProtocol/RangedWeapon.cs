/*
 * Serializes a record of an instance id string, three required ints and an optional int DpRanged
 * to and from a Thrift struct over any TProtocol. Read walks incoming fields by ID until the Stop
 * marker, filling the properties, then throws if any of the four required fields never arrived.
 * Write emits the required fields in ID order 1, 2, 3, 5 and adds field 6 only when
 * __isset.dpRanged is true. Only the DpRanged setter turns that flag on, so Read and Write share
 * it, and a DpRanged read from the wire is written out again.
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
  public class RangedWeapon : TAbstractBase, TBase
  {
    public string InstanceId { get; set; }

    public int DefinitionId { get; set; }

    public int Level { get; set; }

    public int SellPrice { get; set; }

    /// <summary>
    /// Tracks whether the optional DpRanged has been assigned, and Write consults it to decide
    /// whether field 6 goes on the wire. Because it is a field rather than a property, callers can
    /// clear it in place with __isset.dpRanged = false.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool dpRanged;
    }

    private int _dpRanged;
    /// <summary>
    /// Any assignment marks the value present, including 0, so setting DpRanged = 0 still makes
    /// Write emit field 6.
    /// </summary>
    public int DpRanged
    {
      get
      {
        return _dpRanged;
      }
      set
      {
        __isset.dpRanged = true;
        this._dpRanged = value;
      }
    }

    public RangedWeapon() {
    }

    /// <summary>
    /// Fills only the four required fields; DpRanged stays unset, so Write omits field 6 until it
    /// is assigned.
    /// </summary>
    public RangedWeapon(string instanceId, int definitionId, int level, int sellPrice) : this() {
      this.InstanceId = instanceId;
      this.DefinitionId = definitionId;
      this.Level = level;
      this.SellPrice = sellPrice;
    }

    public void Read (TProtocol iprot)
    {
      // These local flags record which required fields were seen in this call. They are checked
      // only after the whole struct is consumed, so when a field is missing, the object has
      // already been partly overwritten before the exception.
      bool isset_instanceId = false;
      bool isset_definitionId = false;
      bool isset_level = false;
      bool isset_sellPrice = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // A Stop field marks the end of the struct and carries no value, so the loop leaves
        // without calling ReadFieldEnd.
        if (field.Type == TType.Stop) { 
          break;
        }
        // Fields may arrive in any order, and a repeated ID overwrites the earlier value. ID 4 and
        // any other unknown ID fall to default and are skipped.
        switch (field.ID)
        {
          case 1:
            // A field with the right ID but the wrong type is skipped, leaving its required flag
            // false, so the check after the loop throws.
            if (field.Type == TType.String) {
              InstanceId = iprot.ReadString();
              isset_instanceId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              DefinitionId = iprot.ReadI32();
              isset_definitionId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Level = iprot.ReadI32();
              isset_level = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              SellPrice = iprot.ReadI32();
              isset_sellPrice = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              // Assigning through the setter also sets __isset.dpRanged, so a later Write sends
              // field 6 back out.
              DpRanged = iprot.ReadI32();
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
      // The required checks run after ReadStructEnd, so the struct is fully consumed from the
      // stream even when the data is rejected.
      if (!isset_instanceId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_definitionId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_level)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_sellPrice)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes fields in ascending ID order, reusing one TField and resetting its Name, Type and ID
    /// before each header.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RangedWeapon");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "instanceId";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(InstanceId);
      oprot.WriteFieldEnd();
      field.Name = "definitionId";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DefinitionId);
      oprot.WriteFieldEnd();
      field.Name = "level";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level);
      oprot.WriteFieldEnd();
      field.Name = "sellPrice";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(SellPrice);
      oprot.WriteFieldEnd();
      // Field 6 is optional: when the flag is false it is left out entirely rather than written as
      // 0.
      if (__isset.dpRanged) {
        field.Name = "dpRanged";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DpRanged);
        oprot.WriteFieldEnd();
      }
      // Read's loop exits only on this Stop marker.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints DpRanged whether or not it is set, so an unset value shows as 0 and looks the same as
    /// an explicit 0.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("RangedWeapon(");
      __sb.Append("InstanceId: ");
      __sb.Append(this.InstanceId);
      __sb.Append(",DefinitionId: ");
      __sb.Append(this.DefinitionId);
      __sb.Append(",Level: ");
      __sb.Append(this.Level);
      __sb.Append(",SellPrice: ");
      __sb.Append(this.SellPrice);
      __sb.Append(",DpRanged: ");
      __sb.Append(this.DpRanged);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
