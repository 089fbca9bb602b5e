using UnityEngine;
using System.Runtime.InteropServices;

namespace Ixdalor
{
	/// <summary>
	/// Strings are returned as pointers to CString, which is also
	/// reference-counted.
	///
	/// The first field in CString is used for reference counting
	/// and should not be modified.  After retain/release, the string
	/// pointer may no longer be valid.
	///
	/// Typically you would marshal the pointer to a Unity string
	/// and handle reference counting on your own.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CString {
		/// <summary>
		/// Reference count kept by native code; do not write to it.
		/// </summary>
		public uint __CAPI_REFCOUNT;
		public System.IntPtr thisObj;
		/// <summary>
		/// Native string pointer; it may become invalid after a retain or release, so copy it to a
		/// managed string first.
		/// </summary>
		public System.IntPtr c_str;
	}
}
