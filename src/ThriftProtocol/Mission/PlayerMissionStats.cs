/*
 * Records the outcome of one mission run and moves it across a Thrift protocol. It holds two
 * booleans, eight 32-bit counters, a double for time lived and a list of 32-bit integers under
 * EnemiesKilled. Every setter raises its own __isset flag, and Write sends only the flagged
 * fields, in ID order 1 to 12; the list must also be non-null. Read loops over field headers until
 * Stop, checks the type of each field by ID, skips mismatches and rebuilds the list from its count
 * header. MissionFinishRequest embeds this struct and calls its Read and Write for the nested
 * part.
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
  public class PlayerMissionStats : TAbstractBase, TBase {
    /// <summary>
    /// Each backing field holds its type's default until assigned: false, 0 or 0.0, or null for the
    /// list. The getters return that default without saying whether the field ever arrived; __isset
    /// answers that.
    /// </summary>
    private bool _playerDied;
    private bool _objectiveComplete;
    private int _meleeAttacks;
    private int _rangedAttacks;
    private int _totalKills;
    private int _meleeKills;
    private int _sparksCollected;
    private int _blueSparks;
    private int _greenSparks;
    private int _redSparks;
    private double _timeLived;
    /// <summary>
    /// The setter keeps the caller's list by reference, so later changes made to that list show up
    /// in the next Write.
    /// </summary>
    private List<int> _enemiesKilled;

    // Isset struct is used to specify, in the case of optional fields, wheather the field
    // was actually set or not.
    [Serializable]
    public struct Isset {
      public bool playerDied;
      public bool objectiveComplete;
      public bool meleeAttacks;
      public bool rangedAttacks;
      public bool totalKills;
      public bool meleeKills;
      public bool sparksCollected;
      public bool blueSparks;
      public bool greenSparks;
      public bool redSparks;
      public bool timeLived;
      public bool enemiesKilled;
    }

    public PlayerMissionStats() {
    }

    public bool PlayerDied {
      get {
        return _playerDied;
      }
      set {
        // Assigning false still marks the field present, so Write sends an explicit false rather
        // than leaving the field out.
        __isset.playerDied = true;
        this._playerDied = value;
      }
    }

    public bool ObjectiveComplete {
      get {
        return _objectiveComplete;
      }
      set {
        __isset.objectiveComplete = true;
        this._objectiveComplete = value;
      }
    }

    public int MeleeAttacks {
      get {
        return _meleeAttacks;
      }
      set {
        __isset.meleeAttacks = true;
        this._meleeAttacks = value;
      }
    }

    public int RangedAttacks {
      get {
        return _rangedAttacks;
      }
      set {
        __isset.rangedAttacks = true;
        this._rangedAttacks = value;
      }
    }

    public int TotalKills {
      get {
        return _totalKills;
      }
      set {
        __isset.totalKills = true;
        this._totalKills = value;
      }
    }

    public int MeleeKills {
      get {
        return _meleeKills;
      }
      set {
        __isset.meleeKills = true;
        this._meleeKills = value;
      }
    }

    public int SparksCollected {
      get {
        return _sparksCollected;
      }
      set {
        __isset.sparksCollected = true;
        this._sparksCollected = value;
      }
    }

    public int BlueSparks {
      get {
        return _blueSparks;
      }
      set {
        __isset.blueSparks = true;
        this._blueSparks = value;
      }
    }

    public int GreenSparks {
      get {
        return _greenSparks;
      }
      set {
        __isset.greenSparks = true;
        this._greenSparks = value;
      }
    }

    public int RedSparks {
      get {
        return _redSparks;
      }
      set {
        __isset.redSparks = true;
        this._redSparks = value;
      }
    }

    public double TimeLived {
      get {
        return _timeLived;
      }
      set {
        __isset.timeLived = true;
        this._timeLived = value;
      }
    }

    public List<int> EnemiesKilled {
      get {
        return _enemiesKilled;
      }
      set {
        // The flag goes up even when null is assigned; Write's null test then leaves the list out.
        __isset.enemiesKilled = true;
        this._enemiesKilled = value;
      }
    }

    /// <summary>
    /// These flags, not the values, decide what Write sends. Because the field is public, a caller
    /// can clear a flag to suppress one field.
    /// </summary>
    public Isset __isset;

    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // The loop consumes headers until Stop. Fields may arrive in any order, since each one is
        // placed by its ID.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // The mapping is: 1 PlayerDied, 2 ObjectiveComplete, 3 to 10 the integer counters in
        // declared order, 11 TimeLived, 12 EnemiesKilled. This numbering must match Write exactly,
        // or values land in the wrong properties.
        switch (field.ID)
        {
          case 1:
            // Each case checks the wire type before reading. For example, a field 1 that arrives
            // as I32 is skipped, and PlayerDied and its flag stay as they were.
            if (field.Type == TType.Bool) {
              PlayerDied = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Bool) {
              ObjectiveComplete = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              MeleeAttacks = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              RangedAttacks = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              TotalKills = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              MeleeKills = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              SparksCollected = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              BlueSparks = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              GreenSparks = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              RedSparks = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.Double) {
              // The double reader is used only when the header says Double, because reading the
              // wrong width would throw the stream out of step.
              TimeLived = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.List) {
              {
                // The list is replaced, not extended. With a header count of 4, four ReadI32 calls
                // fill it; a count of 0 leaves an empty list with its flag raised.
                EnemiesKilled = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
                {
                  int _elem3;
                  _elem3 = iprot.ReadI32();
                  EnemiesKilled.Add(_elem3);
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
      // No field is required here. Input holding only a Stop marker succeeds and leaves every
      // value and flag as it was before the call.
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("PlayerMissionStats");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Fields are written in ascending ID order. The reader does not depend on this order,
      // because it places each field by ID.
      if (__isset.playerDied) {
        field.Name = "playerDied";
        field.Type = TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(PlayerDied);
        oprot.WriteFieldEnd();
      }
      if (__isset.objectiveComplete) {
        field.Name = "objectiveComplete";
        field.Type = TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(ObjectiveComplete);
        oprot.WriteFieldEnd();
      }
      if (__isset.meleeAttacks) {
        field.Name = "meleeAttacks";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MeleeAttacks);
        oprot.WriteFieldEnd();
      }
      if (__isset.rangedAttacks) {
        field.Name = "rangedAttacks";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RangedAttacks);
        oprot.WriteFieldEnd();
      }
      if (__isset.totalKills) {
        field.Name = "totalKills";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TotalKills);
        oprot.WriteFieldEnd();
      }
      if (__isset.meleeKills) {
        field.Name = "meleeKills";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MeleeKills);
        oprot.WriteFieldEnd();
      }
      if (__isset.sparksCollected) {
        field.Name = "sparksCollected";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SparksCollected);
        oprot.WriteFieldEnd();
      }
      if (__isset.blueSparks) {
        field.Name = "blueSparks";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BlueSparks);
        oprot.WriteFieldEnd();
      }
      if (__isset.greenSparks) {
        field.Name = "greenSparks";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GreenSparks);
        oprot.WriteFieldEnd();
      }
      if (__isset.redSparks) {
        field.Name = "redSparks";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RedSparks);
        oprot.WriteFieldEnd();
      }
      if (__isset.timeLived) {
        field.Name = "timeLived";
        field.Type = TType.Double;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(TimeLived);
        oprot.WriteFieldEnd();
      }
      // A flagged null list is left out here instead of failing on the Count below.
      if (EnemiesKilled != null && __isset.enemiesKilled) {
        field.Name = "enemiesKilled";
        field.Type = TType.List;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        {
          // The element type I32 and the count go first, and the reader uses the count to know how
          // many integers follow. For example, [7, 7, 9] writes a count of 3 and then three
          // values, with the duplicate kept.
          oprot.WriteListBegin(new TList(TType.I32, EnemiesKilled.Count));
          foreach (int _iter4 in EnemiesKilled)
          {
            oprot.WriteI32(_iter4);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The Stop marker lets Read end its loop here, and lets MissionFinishRequest's Read continue
      // with its own next field after this nested struct.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      // Every value prints whether it was set or not, so unset counters show 0 and unset booleans
      // show False.
      StringBuilder __sb = new StringBuilder("PlayerMissionStats(");
      __sb.Append("PlayerDied: ");
      __sb.Append(PlayerDied);
      __sb.Append(",ObjectiveComplete: ");
      __sb.Append(ObjectiveComplete);
      __sb.Append(",MeleeAttacks: ");
      __sb.Append(MeleeAttacks);
      __sb.Append(",RangedAttacks: ");
      __sb.Append(RangedAttacks);
      __sb.Append(",TotalKills: ");
      __sb.Append(TotalKills);
      __sb.Append(",MeleeKills: ");
      __sb.Append(MeleeKills);
      __sb.Append(",SparksCollected: ");
      __sb.Append(SparksCollected);
      __sb.Append(",BlueSparks: ");
      __sb.Append(BlueSparks);
      __sb.Append(",GreenSparks: ");
      __sb.Append(GreenSparks);
      __sb.Append(",RedSparks: ");
      __sb.Append(RedSparks);
      __sb.Append(",TimeLived: ");
      __sb.Append(TimeLived);
      __sb.Append(",EnemiesKilled: ");
      __sb.Append(EnemiesKilled);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
