/*
 * Wraps one optional nested UserProfile struct as Thrift field 1. When field 1 arrives with a
 * Struct wire type, Read creates a new UserProfile and lets it read its own fields; any other type
 * or ID is skipped. Write emits the field only when the property is non-null and its setter has
 * raised __isset.userProfile. Since nothing is required, an input holding only the Stop marker
 * reads successfully and leaves UserProfile null.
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
  public class UserProfileResponse : TAbstractBase, TBase
  {
    [Serializable]
    public struct Isset {
      public bool userProfile;
    }

    private UserProfile _userProfile;
    public UserProfile UserProfile {
      get {
        return _userProfile;
      }
      set {
        this.__isset.userProfile = true;
        this._userProfile = value;
      }
    }

    public Isset __isset;

    public UserProfileResponse() {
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
            if (field.Type == TType.Struct) {
              // The setter runs before the nested Read, so the flag and the new object are in
              // place even if UserProfile.Read throws partway through.
              UserProfile = new UserProfile();
              UserProfile.Read(iprot);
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
      TStruct struc = new TStruct("UserProfileResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (UserProfile != null && __isset.userProfile) {
        field.Name = "userProfile";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        UserProfile.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("UserProfileResponse(");
      __sb.Append("UserProfile: ");
      // A null profile prints as "<null>" instead of calling ToString on it.
      __sb.Append(UserProfile== null ? "<null>" : UserProfile.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
