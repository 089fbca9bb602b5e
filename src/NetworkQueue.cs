using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Sends HTTP requests. Each request goes out on a pool thread as soon as it is enqueued, and its
/// callbacks run on the main thread, from a coroutine of this component. GameRequestQueue keeps
/// the game's requests to one at a time.
/// </summary>
public class NetworkQueue : Singleton<NetworkQueue>
{
	/// <summary>
	/// Cookies are not kept by the client: the game sends its own Cookie header and reads
	/// Set-Cookie itself.
	/// </summary>
	private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false });

	public class Request
	{
		public string url;
		public string method;
		public Dictionary<string, string> headers = new Dictionary<string, string>();
		public byte[] bodyBytes;
		/// <summary>
		/// Logs how long the request took.
		/// </summary>
		public bool profile;

		private Action<Response> callbacks;
		private bool sent;
		private string[] oauth;

		public Request(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		/// <summary>
		/// Signs the request with OAuth 1.0 (HMAC-SHA1) in an Authorization header. The signature
		/// is made when the request is sent, so a retry gets a fresh nonce and timestamp. An empty
		/// token is left out. The URLs carry no query and the body is not form data, so only the
		/// oauth parameters are signed.
		/// </summary>
		public void OAuth(string consumerKey, string consumerSecret, string token, string tokenSecret)
		{
			oauth = new string[] { consumerKey, consumerSecret, token, tokenSecret };
		}

		public void Callback(Action<Response> callback)
		{
			callbacks += callback;
		}

		/// <summary>
		/// A request is sent once; this lets the same request be enqueued again.
		/// </summary>
		public void ResetState()
		{
			sent = false;
		}

		internal HttpRequestMessage ToMessage()
		{
			HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
			if (bodyBytes != null)
			{
				message.Content = new ByteArrayContent(bodyBytes);
			}
			foreach (KeyValuePair<string, string> header in headers)
			{
				if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
				{
					message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
			}
			if (oauth != null)
			{
				message.Headers.TryAddWithoutValidation("Authorization", OAuthHeader(message.RequestUri));
			}
			return message;
		}

		private string OAuthHeader(Uri uri)
		{
			SortedDictionary<string, string> parameters = new SortedDictionary<string, string>(StringComparer.Ordinal);
			parameters["oauth_consumer_key"] = oauth[0];
			parameters["oauth_nonce"] = Guid.NewGuid().ToString("N");
			parameters["oauth_signature_method"] = "HMAC-SHA1";
			parameters["oauth_timestamp"] = (TimeUtility.DeviceTs / 1000).ToString();
			parameters["oauth_version"] = "1.0";
			if (!string.IsNullOrEmpty(oauth[2]))
			{
				parameters["oauth_token"] = oauth[2];
			}

			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> p in parameters)
			{
				pairs.Add(Encode(p.Key) + "=" + Encode(p.Value));
			}
			string baseString = method.ToUpperInvariant() + "&" + Encode(uri.Scheme + "://" + uri.Authority + uri.AbsolutePath) + "&" + Encode(string.Join("&", pairs));
			string key = Encode(oauth[1]) + "&" + Encode(oauth[3] ?? string.Empty);
			using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
			{
				parameters["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(baseString)));
			}

			List<string> fields = new List<string>();
			foreach (KeyValuePair<string, string> p in parameters)
			{
				fields.Add(Encode(p.Key) + "=\"" + Encode(p.Value) + "\"");
			}
			return "OAuth " + string.Join(", ", fields);
		}

		private static string Encode(string s)
		{
			return Uri.EscapeDataString(s ?? string.Empty);
		}

		internal bool MarkSent()
		{
			bool wasSent = sent;
			sent = true;
			return !wasSent;
		}

		internal void Done(Response response)
		{
			if (callbacks != null)
			{
				callbacks(response);
			}
		}
	}

	public class Response
	{
		/// <summary>
		/// Null when an HTTP answer with a success status came back.
		/// </summary>
		public string error;
		public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public byte[] bodyBytes;
		public string bodyString;
		/// <summary>
		/// Seconds from sending to the whole answer read.
		/// </summary>
		public float timeForRequest;
	}

	public void Enqueue(Request request)
	{
		if (!request.MarkSent())
		{
			Log.Warning("NetworkQueue: request to {0} was already sent", request.url);
			return;
		}
		StartCoroutine(Send(request));
	}

	private IEnumerator Send(Request request)
	{
		HttpRequestMessage message = request.ToMessage();
		Task<Response> task = Task.Run(() => Fetch(message));
		while (!task.IsCompleted)
		{
			yield return null;
		}
		Response response = task.Result;
		if (request.profile)
		{
			Log.Debug("NetworkQueue: {0} {1} took {2}ms", request.method, request.url, response.timeForRequest * 1000f);
		}
		request.Done(response);
	}

	private static Response Fetch(HttpRequestMessage message)
	{
		Response response = new Response();
		Stopwatch watch = Stopwatch.StartNew();
		try
		{
			using (HttpResponseMessage answer = client.Send(message))
			{
				foreach (KeyValuePair<string, IEnumerable<string>> header in answer.Headers)
				{
					response.headers[header.Key] = string.Join(", ", header.Value);
				}
				foreach (KeyValuePair<string, IEnumerable<string>> header in answer.Content.Headers)
				{
					response.headers[header.Key] = string.Join(", ", header.Value);
				}
				response.bodyBytes = answer.Content.ReadAsByteArrayAsync().Result;
				response.bodyString = Encoding.UTF8.GetString(response.bodyBytes);
				if (!answer.IsSuccessStatusCode)
				{
					response.error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				}
			}
		}
		catch (Exception e)
		{
			response.error = e.Message;
		}
		response.timeForRequest = (float)watch.Elapsed.TotalSeconds;
		return response;
	}
}
