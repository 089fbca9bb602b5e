/*
 * Pairs a wave's spawn time, stored as a double, with a list of Enemy records, and serializes both
 * over a Thrift protocol. Write sends the list as a count followed by each Enemy's own Write
 * output. Read rebuilds it by calling Enemy.Read once per counted element, so the nested layout
 * depends on Enemy's field IDs. Assigning either property raises its __isset flag, and that flag
 * decides what Write sends.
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
  public class EnemyWave : TAbstractBase, TBase {
    private double _spawnTime;
    private List<Enemy> _enemies;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool spawnTime;
      public bool enemies;
    }

    public EnemyWave() {
    }

    public double SpawnTime {
      get {
        return _spawnTime;
      }
      set {
        __isset.spawnTime = true;
        this._spawnTime = value;
      }
    }

    public List<Enemy> Enemies {
      get {
        return _enemies;
      }
      set {
        // Assigning null still raises the flag. Write also checks for null, so a null list is
        // simply omitted.
        __isset.enemies = true;
        this._enemies = value;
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
            if (field.Type == TType.Double) {
              SpawnTime = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                // A fresh list replaces any earlier one, so a repeated Read does not add to old
                // contents. The count in the list header fixes how many Enemy structs follow; a
                // count of 3 gives three Enemy.Read calls.
                Enemies = new List<Enemy>();
                TList _list1 = iprot.ReadListBegin();
                for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
                {
                  Enemy _elem3;
                  _elem3 = new Enemy();
                  _elem3.Read(iprot);
                  Enemies.Add(_elem3);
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
      TStruct struc = new TStruct("EnemyWave");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.spawnTime) {
        field.Name = "spawnTime";
        field.Type = TType.Double;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(SpawnTime);
        oprot.WriteFieldEnd();
      }
      // Both tests are needed, because the flag can be raised by assigning null.
      if (Enemies != null && __isset.enemies) {
        field.Name = "enemies";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          // The header gives the element type Struct and the current count. Changing the list
          // while the loop below runs makes foreach throw.
          oprot.WriteListBegin(new TList(TType.Struct, Enemies.Count));
          foreach (Enemy _iter4 in Enemies)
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
      StringBuilder __sb = new StringBuilder("EnemyWave(");
      __sb.Append("SpawnTime: ");
      __sb.Append(SpawnTime);
      __sb.Append(",Enemies: ");
      __sb.Append(Enemies);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
