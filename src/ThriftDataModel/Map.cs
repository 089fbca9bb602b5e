/*
 * Describes a map record of five integers and one asset string and converts it to and from a
 * Thrift protocol. Setters mark __isset so Write can tell an assigned zero from an untouched
 * field. Read decodes fields by numeric ID through those setters, and Write emits flagged fields
 * in ID order 1 to 6, followed by the stop marker that Read's loop waits for. ToString is for
 * display only and ignores the flags.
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
  public class Map : TAbstractBase, TBase
  {
    private int _mapId;
    private string _mapAsset;
    private int _cinematicId;
    private int _rewardId;
    private int _rewardCount;
    private int _bundleId;

    /// <summary>
    /// Holds one flag per property, all false after construction; Write consults these flags, not
    /// the values, to decide what to send.
    /// </summary>
    public Isset __isset;

    public Map(){
    }

    public int MapId {
      get {
        return _mapId;
      }
      // Assigning 0 still marks the field, so MapId = 0 is written as field 1 with value 0, while
      // an untouched MapId is not written at all.
      set {
        __isset.mapId = true;
        this._mapId = value;
      }
    }

    public string MapAsset {
      get {
        return _mapAsset;
      }
      set {
        __isset.mapAsset = true;
        this._mapAsset = value;
      }
    }

    public int CinematicId {
      get {
        return _cinematicId;
      }
      set {
        __isset.cinematicId = true;
        this._cinematicId = value;
      }
    }

    public int RewardId {
      get {
        return _rewardId;
      }
      set {
        __isset.rewardId = true;
        this._rewardId = value;
      }
    }

    public int RewardCount {
      get {
        return _rewardCount;
      }
      set {
        __isset.rewardCount = true;
        this._rewardCount = value;
      }
    }

    public int BundleId {
      get {
        return _bundleId;
      }
      set {
        __isset.bundleId = true;
        this._bundleId = value;
      }
    }

    [Serializable]
    public struct Isset {
      public bool mapId;
      public bool mapAsset;
      public bool cinematicId;
      public bool rewardId;
      public bool rewardCount;
      public bool bundleId;
    }

    /// <summary>
    /// Reads until a Stop field; each known ID is kept only when its wire type matches: I32 for IDs
    /// 1 and 3 to 6, and String for ID 2. If an ID appears twice, the later value wins.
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
          case 1:
            if (field.Type == TType.I32) {
              MapId = iprot.ReadI32();
            } else { 
              // A mismatched type is skipped rather than rejected, so the property and its flag
              // stay as they were.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              MapAsset = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              CinematicId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              RewardId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              RewardCount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              BundleId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs, such as 7 and above, are skipped whole so the rest of the struct still
          // parses.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Runs for skipped fields too, keeping field begin and end calls paired.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Map");
      oprot.WriteStructBegin(struc);
      // One TField is reused; each block sets name, type and ID before WriteFieldBegin, so no
      // stale values carry over.
      TField field = new TField();
      if (__isset.mapId) {
        field.Name = "mapId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MapId);
        oprot.WriteFieldEnd();
      }
      // MapAsset needs both a flag and a non-null value; MapAsset = null raises the flag yet sends
      // nothing.
      if (MapAsset != null && __isset.mapAsset) {
        field.Name = "mapAsset";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(MapAsset);
        oprot.WriteFieldEnd();
      }
      if (__isset.cinematicId) {
        field.Name = "cinematicId";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CinematicId);
        oprot.WriteFieldEnd();
      }
      if (__isset.rewardId) {
        field.Name = "rewardId";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RewardId);
        oprot.WriteFieldEnd();
      }
      if (__isset.rewardCount) {
        field.Name = "rewardCount";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RewardCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.bundleId) {
        field.Name = "bundleId";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BundleId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Appends every value, flagged or not; a null MapAsset appends nothing, leaving ",MapAsset: ,"
    /// in the text.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Map(");
      __sb.Append("MapId: ");
      __sb.Append(MapId);
      __sb.Append(",MapAsset: ");
      __sb.Append(MapAsset);
      __sb.Append(",CinematicId: ");
      __sb.Append(CinematicId);
      __sb.Append(",RewardId: ");
      __sb.Append(RewardId);
      __sb.Append(",RewardCount: ");
      __sb.Append(RewardCount);
      __sb.Append(",BundleId: ");
      __sb.Append(BundleId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
