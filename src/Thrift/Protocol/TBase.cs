/*
 * Extends TAbstractBase so implementers can also fill themselves from a TProtocol.
 */
using Thrift.Protocol;
using Thrift;

namespace Thrift.Protocol
{
    public interface TBase : TAbstractBase
    {
        void Read(TProtocol tProtocol);
    }
}
