/*
 * Holds two texts, an item type, an item id and a quantity, and moves them through a Thrift
 * protocol as fields 1 to 5. Each property setter also raises the matching flag in __isset. Read
 * assigns through those setters, and Write checks the flags so only assigned fields go on the
 * wire, in ascending field-ID order; string fields must also be non-null. A reader therefore sees
 * unassigned fields as absent rather than as default values.
 */
namespace ThriftProtocol {
  using System;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class Gift : TAbstractBase, TBase {
    private string _descriptionText;
    private string _messageText;
    private ItemType _itemType;
    private int _itemId;
    private int _quantity;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool descriptionText;
      public bool messageText;
      public bool itemType;
      public bool itemId;
      public bool quantity;
    }

    public Gift() {
    }

    public string DescriptionText {
      get {
        return _descriptionText;
      }
      set {
        __isset.descriptionText = true;
        this._descriptionText = value;
      }
    }

    public string MessageText {
      get {
        return _messageText;
      }
      set {
        __isset.messageText = true;
        this._messageText = value;
      }
    }

    public ItemType ItemType {
      get {
        return _itemType;
      }
      set {
        __isset.itemType = true;
        this._itemType = value;
      }
    }

    public int ItemId {
      get {
        return _itemId;
      }
      set {
        __isset.itemId = true;
        this._itemId = value;
      }
    }

    public int Quantity {
      get {
        return _quantity;
      }
      set {
        __isset.quantity = true;
        this._quantity = value;
      }
    }

    /// <summary>
    /// Public flags mirror which properties were assigned. Assigning a property, even to null or 0,
    /// sets its flag, and nothing here clears one, so a reused instance keeps flags from earlier
    /// use.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Reads field headers until the stop marker and dispatches on field ID. A known ID whose wire
    /// type differs is skipped like an unknown one, leaving the property and its flag untouched.
    /// Properties absent from the stream keep whatever value the instance already had.
    /// </summary>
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
          case 1:
            if (field.Type == TType.String) {
              DescriptionText = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              MessageText = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              // The I32 is cast straight to ItemType with no range check, so a number outside the
              // enum's named values is kept as is.
              ItemType = (ItemType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              ItemId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              Quantity = iprot.ReadI32();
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
      TStruct struc = new TStruct("Gift");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Strings need both a non-null value and the flag, so setting DescriptionText to null flags
      // it but writes nothing.
      if (DescriptionText != null && __isset.descriptionText) {
        field.Name = "descriptionText";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DescriptionText);
        oprot.WriteFieldEnd();
      }
      if (MessageText != null && __isset.messageText) {
        field.Name = "messageText";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(MessageText);
        oprot.WriteFieldEnd();
      }
      // Integer fields depend only on the flag, so an explicitly assigned 0 is written while an
      // untouched one is omitted.
      if (__isset.itemType) {
        field.Name = "itemType";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ItemType);
        oprot.WriteFieldEnd();
      }
      if (__isset.itemId) {
        field.Name = "itemId";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ItemId);
        oprot.WriteFieldEnd();
      }
      if (__isset.quantity) {
        field.Name = "quantity";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Quantity);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every property regardless of flags, so an unset integer shows as 0 and an unset
    /// string as empty text.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Gift(");
      __sb.Append("DescriptionText: ");
      __sb.Append(DescriptionText);
      __sb.Append(",MessageText: ");
      __sb.Append(MessageText);
      __sb.Append(",ItemType: ");
      __sb.Append(ItemType);
      __sb.Append(",ItemId: ");
      __sb.Append(ItemId);
      __sb.Append(",Quantity: ");
      __sb.Append(Quantity);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
