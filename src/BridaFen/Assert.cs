#define ASSERT

using System;
using System.Diagnostics;

namespace BridaFen
{
	/// <summary>
	/// Checks that throw when they fail. Calls are compiled only where ASSERT is defined (as in
	/// ThriftTest.cs); elsewhere they vanish.
	/// </summary>
	public static class Assert
	{
		[Conditional("ASSERT")]
		public static void True(bool condition)
		{
			True(condition, "Assertion failed");
		}

		[Conditional("ASSERT")]
		public static void True(bool condition, string message)
		{
			if (!condition)
			{
				throw new Exception(message);
			}
		}
	}
}
