/*
 * Bundles a nested UserProfile record and a list of EnemyWave records into one Thrift struct; each
 * wave holds its own list of Enemy records. Write nests three levels deep by handing off to
 * UserProfile.Write and to each EnemyWave.Write. Read mirrors this by creating each object and
 * calling its Read at the matching point in the stream. Both fields are optional, and each is
 * written only if it is flagged and non-null.
 */
namespace ThriftProtocol.Mission {
  using System;
  using System.Collections.Generic;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  
  [Serializable]
  public class MissionStartResponse : TAbstractBase, TBase {
    private UserProfile _userProfile;
    private List<EnemyWave> _enemyWaves;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool userProfile;
      public bool enemyWaves;
    }

    public MissionStartResponse() {
    }

    public UserProfile UserProfile {
      get {
        return _userProfile;
      }
      set {
        __isset.userProfile = true;
        this._userProfile = value;
      }
    }

    public List<EnemyWave> EnemyWaves {
      get {
        return _enemyWaves;
      }
      set {
        __isset.enemyWaves = true;
        this._enemyWaves = value;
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
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Struct) {
              // Here UserProfile names both the property and its type. The new object is created
              // from the type, then the nested Read fills it from the stream up to its own Stop
              // marker.
              UserProfile = new UserProfile();
              UserProfile.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                // This replaces any earlier list. The header count decides how many EnemyWave
                // reads follow; for example, 2 waves of 3 enemies each means 2 EnemyWave.Read
                // calls with 6 Enemy.Read calls beneath them.
                EnemyWaves = new List<EnemyWave>();
                TList _list1 = iprot.ReadListBegin();
                for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
                {
                  EnemyWave _elem3;
                  _elem3 = new EnemyWave();
                  _elem3.Read(iprot);
                  EnemyWaves.Add(_elem3);
                }
                iprot.ReadListEnd();
              }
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
      TStruct struc = new TStruct("MissionStartResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // A flagged null profile is skipped here, so no empty struct is written.
      if (UserProfile != null && __isset.userProfile) {
        field.Name = "userProfile";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        UserProfile.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (EnemyWaves != null && __isset.enemyWaves) {
        field.Name = "enemyWaves";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          // The count is taken before the loop. The reader relies on it to know how many wave
          // structs follow, so the list must keep the same length while being written.
          oprot.WriteListBegin(new TList(TType.Struct, EnemyWaves.Count));
          foreach (EnemyWave _iter4 in EnemyWaves)
          {
            _iter4.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("MissionStartResponse(");
      __sb.Append("UserProfile: ");
      // The null guard avoids calling ToString on a missing profile and prints <null> instead.
      __sb.Append(UserProfile== null ? "<null>" : UserProfile.ToString());
      __sb.Append(",EnemyWaves: ");
      __sb.Append(EnemyWaves);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
