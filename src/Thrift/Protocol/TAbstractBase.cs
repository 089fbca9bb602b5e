/*
 * Contract for objects that write themselves to a TProtocol.
 */
using Thrift.Protocol;
using Thrift;

namespace Thrift.Protocol
{
    public interface TAbstractBase
    {
        void Write(TProtocol tProtocol);
    }
}
