// Stand-in for the Facebook SDK for Unity (FB, FBResult, Facebook.HttpMethod): signs in one local test user and answers from it.
using System.Collections.Generic;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public delegate void InitDelegate();
	public delegate void FacebookDelegate(FBResult result);
}

/// <summary>
/// The answer of a call: Error is null on success, Text holds the JSON reply.
/// </summary>
public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

/// <summary>
/// FB and FBResult are global because FacebookInviteButtonController uses them with no using of Facebook.
/// </summary>
public static class FB
{
	/// <summary>
	/// The local test user that Login signs in; API("/me") answers from these fields.
	/// </summary>
	private static readonly Dictionary<string, string> TestUser = new Dictionary<string, string>
	{
		{ "id", "100000000000001" },
		{ "first_name", "Test" },
		{ "last_name", "User" },
		{ "name", "Test User" },
		{ "email", "test.user@localhost" },
	};

	/// <summary>
	/// The test user's friends, chosen when AppRequest is given no recipients.
	/// </summary>
	public static readonly string[] TestFriends = { "100000000000002", "100000000000003" };

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }
	public static string AccessToken { get; private set; }

	public static void Init(Facebook.InitDelegate onInitComplete)
	{
		onInitComplete();
	}

	public static void Login(string scope, Facebook.FacebookDelegate callback)
	{
		IsLoggedIn = true;
		UserId = TestUser["id"];
		AccessToken = "local-fb-token-" + UserId;
		callback(new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\",\"access_token\":\"" + AccessToken + "\"}"));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = null;
		AccessToken = null;
	}

	/// <summary>
	/// Only "/me" of the signed-in user is known: the reply holds the fields asked in "fields" (picture as picture.data.url).
	/// </summary>
	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		if (query != "/me" || !IsLoggedIn)
		{
			callback(new FBResult(null, "Unsupported query or not logged in: " + query));
			return;
		}
		string fields = formData != null && formData.ContainsKey("fields") ? formData["fields"] : "id,name";
		List<string> parts = new List<string>();
		foreach (string field in fields.Split(','))
		{
			if (field == "picture")
			{
				parts.Add("\"picture\":{\"data\":{\"is_silhouette\":true,\"url\":\"http://127.0.0.1/" + UserId + "/picture.png\"}}");
			}
			else if (TestUser.ContainsKey(field))
			{
				parts.Add(Quote(field) + ":" + Quote(TestUser[field]));
			}
		}
		callback(new FBResult("{" + string.Join(",", parts) + "}"));
	}

	/// <summary>
	/// Answers as if the player sent the request: "to" lists the ids given, or the test user's friends when none are given.
	/// </summary>
	public static void AppRequest(string message, string[] to = null, string data = "", List<object> filters = null, int? maxRecipients = null, string objectId = null, string title = "", Facebook.FacebookDelegate callback = null)
	{
		string[] ids = to != null ? to : TestFriends;
		List<string> quoted = new List<string>();
		foreach (string id in ids)
		{
			quoted.Add(Quote(id));
		}
		if (callback != null)
		{
			callback(new FBResult("{\"request\":\"" + System.DateTime.Now.Ticks + "\",\"to\":[" + string.Join(",", quoted) + "]}"));
		}
	}

	private static string Quote(string s)
	{
		return "\"" + s + "\"";
	}
}
