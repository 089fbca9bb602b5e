/*
 * Exposes two static shared values: a default gear id and -1.
 */
using UnityEngine;
using Thrift.Protocol;

namespace ThriftProtocol
{
	public static class SharedConstants
	{
		public static string DefaultGearId = "default";
		public static int NoCharacterSpecificRequirement = -1;
	}
}
