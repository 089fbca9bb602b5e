/*
 * Two exit tags with implicit values zero and one.
 */
using UnityEngine;

namespace ZenleVia {
	public enum ExitTag {
		Environment1,
		Environment2
	}
}
