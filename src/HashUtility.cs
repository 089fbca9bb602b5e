using System;

public static class HashUtility
{
	/// <summary>
	/// The digest as 32 lowercase hex digits.
	/// </summary>
	public static string MD5(byte[] bytes)
	{
		return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(bytes));
	}
}
