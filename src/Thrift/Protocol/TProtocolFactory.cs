/*
 * Factory contract that builds a TProtocol over a given TTransport.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace Thrift.Protocol
{
    public interface TProtocolFactory
    {
        TProtocol GetProtocol(TTransport trans);
    }
}
