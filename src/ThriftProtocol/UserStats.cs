/*
 * Thrift struct for a user's stats. It has three required fields (name, id, last login) and four
 * optional fields whose setters record their presence in __isset. Read walks the incoming fields
 * by ID, reads those whose type matches and skips the rest, then throws if any required field was
 * never read. Write always emits the required fields and emits an optional field only when its
 * flag is set; optional strings must also be non-null.
 */
using System;
using System.Linq;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftProtocol
{
  [Serializable]
  public class UserStats : TAbstractBase, TBase
  {
    public UserStats()
    {
    }

    /// <summary>
    /// Sets only the required fields; every optional presence flag stays false.
    /// </summary>
    public UserStats(string userName, long userId, long lastLogin) : this()
    {
      this.UserName = userName;
      this.UserId = userId;
      this.LastLogin = lastLogin;
    }

    /// <summary>
    /// Backing fields for the optional properties, so that each setter can also set the matching
    /// presence flag.
    /// </summary>
    private string _ixdalorThumbnailUrl;
    private long _createdAt;
    private string _facebookId;
    private bool _completedTutorial;

    /// <summary>
    /// The required fields are plain auto-properties with no presence flag; Read checks their
    /// presence with local flags instead.
    /// </summary>
    public string UserName { get; set; }

    public long UserId { get; set; }

    public long LastLogin { get; set; }

    public string IxdalorThumbnailUrl
    {
      get
      {
        return _ixdalorThumbnailUrl;
      }
      set
      {
        // Assigning null still sets the flag, but Write skips null strings anyway.
        __isset.ixdalorThumbnailUrl = true;
        this._ixdalorThumbnailUrl = value;
      }
    }

    public long CreatedAt
    {
      get
      {
        return _createdAt;
      }
      set
      {
        __isset.createdAt = true;
        this._createdAt = value;
      }
    }

    public string FacebookId
    {
      get
      {
        return _facebookId;
      }
      set
      {
        __isset.facebookId = true;
        this._facebookId = value;
      }
    }

    public bool CompletedTutorial
    {
      get
      {
        return _completedTutorial;
      }
      set
      {
        __isset.completedTutorial = true;
        this._completedTutorial = value;
      }
    }


    /// <summary>
    /// Presence flags for the optional fields, read by Write. Being a struct, it is copied by
    /// value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool ixdalorThumbnailUrl;
      public bool createdAt;
      public bool facebookId;
      public bool completedTutorial;
    }

    public void Read (TProtocol iprot)
    {
      // Local flags for the required fields, since these have no __isset entries.
      bool isset_userName = false;
      bool isset_userId = false;
      bool isset_lastLogin = false;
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
            // A field sent with the wrong type is skipped and its flag is not set, so a required
            // field of the wrong type ends in the exception below.
            if (field.Type == TType.String) {
              UserName = iprot.ReadString();
              isset_userName = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64) {
              UserId = iprot.ReadI64();
              isset_userId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I64) {
              LastLogin = iprot.ReadI64();
              isset_lastLogin = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              // Assigned through the property so that the presence flag is set.
              IxdalorThumbnailUrl = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I64) {
              CreatedAt = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.String) {
              FacebookId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Bool) {
              CompletedTutorial = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs, including 5 which has no case, are skipped rather than rejected.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // Checked only after the whole struct is consumed; a missing id or login would otherwise be
      // indistinguishable from 0.
      if (!isset_userName)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_userId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_lastLogin)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("UserStats");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused for every field written.
      TField field = new TField();
      field.Name = "userName";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(UserName);
      oprot.WriteFieldEnd();
      field.Name = "userId";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(UserId);
      oprot.WriteFieldEnd();
      field.Name = "lastLogin";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(LastLogin);
      oprot.WriteFieldEnd();
      if (IxdalorThumbnailUrl != null && __isset.ixdalorThumbnailUrl) {
        field.Name = "ixdalorThumbnailUrl";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(IxdalorThumbnailUrl);
        oprot.WriteFieldEnd();
      }
      // Non-string optional fields are written on the flag alone, even when the value is 0 or
      // false.
      if (__isset.createdAt) {
        field.Name = "createdAt";
        field.Type = TType.I64;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(CreatedAt);
        oprot.WriteFieldEnd();
      }
      if (FacebookId != null && __isset.facebookId) {
        field.Name = "facebookId";
        field.Type = TType.String;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(FacebookId);
        oprot.WriteFieldEnd();
      }
      if (__isset.completedTutorial) {
        field.Name = "completedTutorial";
        field.Type = TType.Bool;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(CompletedTutorial);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every field whether or not it is set.
    /// </summary>
    public override string ToString() {
      var __sb__ = new StringBuilder("UserStats(");
      __sb__.Append("UserName: ");
      __sb__.Append(this.UserName);
      __sb__.Append(",UserId: ");
      __sb__.Append(this.UserId);
      __sb__.Append(",LastLogin: ");
      __sb__.Append(this.LastLogin);
      __sb__.Append(",IxdalorThumbnailUrl: ");
      __sb__.Append(this.IxdalorThumbnailUrl);
      __sb__.Append(",CreatedAt: ");
      __sb__.Append(this.CreatedAt);
      __sb__.Append(",FacebookId: ");
      __sb__.Append(this.FacebookId);
      __sb__.Append(",CompletedTutorial: ");
      __sb__.Append(this.CompletedTutorial);
      __sb__.Append(")");
      return __sb__.ToString();
    }

  }

}
