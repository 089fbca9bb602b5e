/*
 * Holds five 32-bit integer values of a wave set record and converts them to and from a Thrift
 * protocol stream. Read pulls fields by numeric ID from any TProtocol until a Stop marker, then
 * requires that all five were seen. Write emits the same five IDs in order 1 to 5 and then Stop,
 * so a Write followed by a Read in the same protocol format gives back the same values. ToString
 * formats the values as one line of text.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftDataModel
{
  /// <summary>
  /// Every member is required on the wire: there is no presence tracking, and Read fails unless
  /// each of IDs 1 to 5 arrives with type I32.
  /// </summary>
  [Serializable]
  public class WaveSet : TAbstractBase, TBase
  {

    /// <summary>
    /// Leaves every value at 0; an instance made this way can be filled by Read.
    /// </summary>
    public WaveSet() {
    }

    /// <summary>
    /// Parameters follow the field IDs 1 to 5 in order.
    /// </summary>
    public WaveSet(int waveSetId, int waveId, int spawnTime, int minTimeDelay, int maxTimeDelay) : this() {
      this.WaveSetId = waveSetId;
      this.WaveId = waveId;
      this.SpawnTime = spawnTime;
      this.MinTimeDelay = minTimeDelay;
      this.MaxTimeDelay = maxTimeDelay;
    }

    public int WaveSetId { get; set; }

    public int WaveId { get; set; }

    public int SpawnTime { get; set; }

    public int MinTimeDelay { get; set; }

    public int MaxTimeDelay { get; set; }

    public void Read (TProtocol iprot)
    {
      // One flag per field records whether a correctly typed value arrived. They are locals, so
      // each Read call starts with none seen.
      bool isset_waveSetId = false;
      bool isset_waveId = false;
      bool isset_spawnTime = false;
      bool isset_minTimeDelay = false;
      bool isset_maxTimeDelay = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Each pass consumes one field header; a header of type Stop marks the end of the struct's
        // field list.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // Dispatch is by numeric ID, not by name, so renaming a property leaves the wire format
        // unchanged but renumbering a case does not. If an ID appears twice, the later value
        // overwrites the earlier one.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              WaveSetId = iprot.ReadI32();
              isset_waveSetId = true;
            } else { 
              // A field whose ID matches but whose type is not I32 is skipped whole and its flag
              // stays false, so Read throws for it after the loop.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              WaveId = iprot.ReadI32();
              isset_waveId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              SpawnTime = iprot.ReadI32();
              isset_spawnTime = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              MinTimeDelay = iprot.ReadI32();
              isset_minTimeDelay = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              MaxTimeDelay = iprot.ReadI32();
              isset_maxTimeDelay = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Unknown IDs are skipped, so input that carries extra fields can still be read.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // These checks run after ReadStructEnd, so the whole struct is consumed from the stream
      // before the error is raised. Properties already read keep their new values on this object.
      if (!isset_waveSetId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_waveId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_spawnTime)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_minTimeDelay)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_maxTimeDelay)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      // Writes all five values unconditionally. One TField instance is reused, with its name, type
      // and ID reset before each WriteFieldBegin.
      TStruct struc = new TStruct("WaveSet");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "waveSetId";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(WaveSetId);
      oprot.WriteFieldEnd();
      field.Name = "waveId";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(WaveId);
      oprot.WriteFieldEnd();
      field.Name = "spawnTime";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(SpawnTime);
      oprot.WriteFieldEnd();
      field.Name = "minTimeDelay";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(MinTimeDelay);
      oprot.WriteFieldEnd();
      field.Name = "maxTimeDelay";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(MaxTimeDelay);
      oprot.WriteFieldEnd();
      // The Stop marker is what ends the field loop in Read; without it a reader would take the
      // bytes that follow as more fields.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// For values 1, 2, 3, 4, 5 the result is "WaveSet(WaveSetId: 1,WaveId: 2,SpawnTime:
    /// 3,MinTimeDelay: 4,MaxTimeDelay: 5)".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("WaveSet(");
      __sb.Append("WaveSetId: ");
      __sb.Append(WaveSetId);
      __sb.Append(",WaveId: ");
      __sb.Append(WaveId);
      __sb.Append(",SpawnTime: ");
      __sb.Append(SpawnTime);
      __sb.Append(",MinTimeDelay: ");
      __sb.Append(MinTimeDelay);
      __sb.Append(",MaxTimeDelay: ");
      __sb.Append(MaxTimeDelay);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
