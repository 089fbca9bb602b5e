using LitJson;

/// <summary>
/// The one member the game's LitJson fork adds to the package's JsonData. Global, so that callers
/// without a using of LitJson (Reporting) see it too.
/// </summary>
public static class JsonDataExtensions
{
	extension(JsonData)
	{
		/// <summary>
		/// A new empty JSON object, which writes as {}.
		/// </summary>
		public static JsonData JsonDataAsDictionary()
		{
			return JsonMapper.ToObject("{}");
		}
	}
}
