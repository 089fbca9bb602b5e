// Stand-in for the Thrift runtime (Thrift.Collections): the set type of the generated structs.
using System.Collections.Generic;

namespace Thrift.Collections
{
	/// <summary>
	/// Elements compare with their own Equals, so structs without one compare by reference.
	/// </summary>
	public class THashSet<T> : HashSet<T>
	{
	}
}
