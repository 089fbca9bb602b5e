/*
 * Contract taking an input and an output TProtocol and returning a bool result.
 */
using Thrift.Protocol;

namespace Thrift
{
  public interface TProcessor
  {
      bool Process(TProtocol iprot, TProtocol oprot);     
  } 
}
