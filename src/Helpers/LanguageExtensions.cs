using System.Collections.Generic;

namespace Helpers
{
	/// <summary>
	/// Copies the keys or values of a dictionary into a new list or array. Called as static
	/// methods or as extension methods (dict.Values.ToList()).
	/// </summary>
	public static class LanguageExtensions
	{
		public static List<K> ToList<K, V>(this Dictionary<K, V>.KeyCollection keys)
		{
			return new List<K>(keys);
		}

		public static List<V> ToList<K, V>(this Dictionary<K, V>.ValueCollection values)
		{
			return new List<V>(values);
		}

		public static K[] ToArray<K, V>(this Dictionary<K, V>.KeyCollection keys)
		{
			K[] array = new K[keys.Count];
			keys.CopyTo(array, 0);
			return array;
		}
	}
}
