/*
 * Describes an inventory category with an integer id, a display name, an integer display order and
 * an enabled flag, exchanged as Thrift fields 1 to 4. Setters record presence in __isset. Read
 * assigns through them and matches each ID to its type: I32, String, I32, Bool. Write emits
 * flagged fields in ID order and also requires DisplayName to be non-null. ToString lists all four
 * values, set or not.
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
  public class InventoryCategory : TAbstractBase, TBase
  {
    private int _categoryID;
    private string _displayName;
    private int _displayOrder;
    private bool _isEnabled;

    /// <summary>
    /// Presence flags. Because IsEnabled defaults to false, only its flag tells an explicit false
    /// apart from a value never received.
    /// </summary>
    public Isset __isset;

    public InventoryCategory(){
    }

    public int CategoryID {
      get {
        return _categoryID;
      }
      set {
        __isset.categoryID = true;
        this._categoryID = value;
      }
    }

    public string DisplayName {
      get {
        return _displayName;
      }
      set {
        __isset.displayName = true;
        this._displayName = value;
      }
    }

    public int DisplayOrder {
      get {
        return _displayOrder;
      }
      set {
        __isset.displayOrder = true;
        this._displayOrder = value;
      }
    }

    public bool IsEnabled {
      get {
        return _isEnabled;
      }
      set {
        __isset.isEnabled = true;
        this._isEnabled = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool categoryID;
      public bool displayName;
      public bool displayOrder;
      public bool isEnabled;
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
        // Mismatched types are skipped. For example, isEnabled arriving as I32 leaves IsEnabled
        // false and unflagged, and the loop continues with the next field.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              CategoryID = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              DisplayName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              DisplayOrder = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Bool) {
              IsEnabled = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Unknown IDs are skipped whole, even container or struct fields, so later fields stay
            // readable.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("InventoryCategory");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // The integers and the bool are written whenever flagged, so an assigned CategoryID of 0
      // appears in the output while an unassigned one does not.
      if (__isset.categoryID) {
        field.Name = "categoryID";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CategoryID);
        oprot.WriteFieldEnd();
      }
      // The string needs a non-null value as well as its flag. A DisplayName read as an empty
      // string is still written, since only null is excluded.
      if (DisplayName != null && __isset.displayName) {
        field.Name = "displayName";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DisplayName);
        oprot.WriteFieldEnd();
      }
      if (__isset.displayOrder) {
        field.Name = "displayOrder";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DisplayOrder);
        oprot.WriteFieldEnd();
      }
      if (__isset.isEnabled) {
        field.Name = "isEnabled";
        field.Type = TType.Bool;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsEnabled);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Values are printed regardless of flags, so unset fields appear as 0, an empty name or False.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("InventoryCategory(");
      __sb.Append("CategoryID: ");
      __sb.Append(CategoryID);
      __sb.Append(",DisplayName: ");
      __sb.Append(DisplayName);
      __sb.Append(",DisplayOrder: ");
      __sb.Append(DisplayOrder);
      __sb.Append(",IsEnabled: ");
      __sb.Append(IsEnabled);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
