/*
 * Builds HTTP requests to the game server, stamps them with client, session and request-id
 * headers, and turns the replies into typed Thrift results or errors. LoginRequest creates a
 * Session from the Set-Cookie header and the login data-model fields. Later calls such as
 * LoginAuthorizeRequest pass that Session so its cookie and config version and hash go out as
 * headers. Every reply goes through ParseNetworkResponse, which syncs server time, branches on the
 * "success" header, and pushes any returned UserProfile to UserProfileManager before calling the
 * caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using Thrift.Protocol;
using UnityEngine;
using ThriftProtocol;

public class GameServer
{
	/// <summary>
	/// Maps each response type to its "UserProfile" property. A null entry is cached as well, so
	/// each type is reflected on only once.
	/// </summary>
	static Dictionary<Type, PropertyInfo> propertyInfoCache = new Dictionary<Type, PropertyInfo>();
	/// <summary>
	/// Counter appended to every generated request id. Interlocked.Increment returns the new value,
	/// so the first id ends in 2.
	/// </summary>
	static int requestId = 1;
	/// <summary>
	/// Login state sent back on later requests. The cookie fields come from the login reply's
	/// headers and the data-model fields from its body or from error replies.
	/// </summary>
	public class Session
	{
		public string sessionCookie;
		/// <summary>
		/// The cookie text between the first and second '=' characters, cut to at most 25
		/// characters.
		/// </summary>
		public string sessionCookieUID;
		public int dataModelVersion;
		public string dataModelHash;
		public string dataModelUrl;
		
		public string fbToken;
		
		/// <summary>
		/// Set during login when the round trip took longer than the server's threshold.
		/// </summary>
		public bool badNetworkSession;
	}

	/// <summary>
	/// Options for a server call. The constructor defaults to POST, a 1 second loading-popup delay,
	/// and both failure flags off.
	/// </summary>
	public struct GameRequestParams
	{
		GameServer.Session _currSession;
		string _method;
		string _endpoint;
		float _showLoadingPopupDelay;
		bool _fatalOnError;
		bool _failSilentlyWithNoRetry;
		Thrift.Protocol.TBase _msg;

		public GameRequestParams(GameServer.Session s, string endpoint, Thrift.Protocol.TBase msg)
		{
			_currSession = s;
			_method = "POST";
			_endpoint = endpoint;
			_showLoadingPopupDelay = 1f;
			_fatalOnError = false;
			_failSilentlyWithNoRetry = false;
			_msg = msg;
		}
		
		public Session CurrSession { get { return _currSession; } set { _currSession = value; } }
		public string Method { get { return _method; } set { _method = value; } }
		public string Endpoint { get { return _endpoint; } set { _endpoint = value; } }
		public float ShowLoadingPopupDelay { get { return _showLoadingPopupDelay; } set { _showLoadingPopupDelay = value; } }
		public bool FatalOnError { get { return _fatalOnError; } set { _fatalOnError = value; } }
		public bool FailSilentlyWithNoRetry { get { return _failSilentlyWithNoRetry; } set { _failSilentlyWithNoRetry = value; } }
		public Thrift.Protocol.TBase Msg { get { return _msg; } set { _msg = value; } }
	}

	public delegate void LoginCallback(ThriftProtocol.Error err, ThriftProtocol.LoginResponse response, Session session);
	public delegate void IntermediateCallback<ResponseType>(ThriftProtocol.Error err, ResponseType intermediateResponse);
	public delegate void LoginAuthorizeCallback(ThriftProtocol.Error err, ThriftProtocol.LoginAuthorizeResponse response);

	/// <summary>
	/// Sent on every request, including login before any session exists. The OS value is fixed to
	/// "android".
	/// </summary>
	public static void AddCommonHeadersToRequest(NetworkQueue.Request request)
	{
		request.headers["client-ver"] = AppConfig.clientVersion;
		request.headers["ndk-ver"] = AppConfig.ndkVersion;
		request.headers["client-os"] = "android";
	}
	
	public static void AddSessionToRequest(Session session, NetworkQueue.Request request)
	{
		// Without a session the request carries only the common headers.
		if (session == null) return;
		
		// add in headers for request (for all requests made with a session regarging the data model)
		request.headers["Cookie"] = session.sessionCookie;
		request.headers["config-ver"] = session.dataModelVersion.ToString();
		request.headers["config-hash"] = session.dataModelHash;
	}

	/// <summary>
	/// A request that already has a request-id header keeps it.
	/// </summary>
	public static void AddUniqueRequestId(Session session, NetworkQueue.Request request)
	{
		if (request.headers.ContainsKey("request-id")) return;

		string id;
		var userProfile = Singleton<SessionManager>.Instance.ixdalorUserProfile;
		// With a profile, the id is uid, a dash, the device timestamp, and then the counter with
		// no separator. For example, uid "u1", timestamp 500 and counter 7 give "u1-5007".
		if (userProfile != null) id = userProfile.uid + "-" + TimeUtility.DeviceTs;
		else id = UnityEngine.Random.Range(0, 1 << 30).ToString();
		
		id += Interlocked.Increment(ref requestId);
		
		request.headers["request-id"] = id;
	}

	/// <summary>
	/// Applies the common headers, then the session headers, then the request id.
	/// </summary>
	public static void AddCommonDataToRequest(Session session, NetworkQueue.Request request)
	{
		AddCommonHeadersToRequest(request);
		AddSessionToRequest(session, request);
		AddUniqueRequestId(session, request);
	}

	/// <summary>
	/// Returns null for a missing header, and callers handle that like an empty value.
	/// </summary>
	private static string GetHeaderValue(NetworkQueue.Response networkResponse, string headerName)
	{
		string headerValue;
		
		if (networkResponse.headers.TryGetValue(headerName, out headerValue))
		{
			return headerValue;
		}
		
		return null;
	}

	private static Session ParseSessionFromResponse(NetworkQueue.Response response)
	{
		// allow empty session for testing
		string cookie = GetHeaderValue(response, "Set-Cookie");
		// A missing or empty cookie yields no session at all.
		if (string.IsNullOrEmpty(cookie)) return null;
		
		Session session = new Session();
		
		session.sessionCookie = cookie;
		// Splitting on '=' and taking index 1 needs at least one '='. For example, "sid=AB;x=1"
		// gives "AB;x", and a cookie with no '=' throws.
		session.sessionCookieUID = session.sessionCookie.Split(new char[] { '=' } )[1];
		session.sessionCookieUID = session.sessionCookieUID.Substring(0, Mathf.Min(25, session.sessionCookieUID.Length));
		
		return session;
	}

	private static void ParseSessionDMInfoFromResponse(Session session, ThriftProtocol.LoginResponse loginResponse)
	{
		session.dataModelVersion = loginResponse.DataModelVersion;
		session.dataModelHash = loginResponse.DataModelHash;
		session.dataModelUrl = loginResponse.DataModelUrl;
	}
	
	/// <summary>
	/// Used when an error reply carries new data-model parameters. Without them the session is left
	/// unchanged.
	/// </summary>
	public static void ParseSessionDMInfoFromResponse(Session session, ThriftProtocol.Error errorResponse)
	{
		if (errorResponse.UpdateDataModelParams == null) return;
		
		session.dataModelVersion = errorResponse.UpdateDataModelParams.DataModelVersion;
		session.dataModelHash = errorResponse.UpdateDataModelParams.DataModelHash;
		session.dataModelUrl = errorResponse.UpdateDataModelParams.DataModelUrl;
	}

	public static void ParseNetworkResponse<ResponseType>(NetworkQueue.Response networkResponse,
														  Action<ThriftProtocol.Error, ResponseType> cb)
	where ResponseType : Thrift.Protocol.TBase, new()
	{
		if (networkResponse.error != null)
		{
			// A transport failure becomes a Communication error, and the server-ts and success
			// headers are not read.
			cb(ThriftProtocol.Error.Communication(networkResponse.error), default(ResponseType));
		}
		else
		{
			// Server time is synced for both success and failure replies, as long as the header
			// parses as a long.
			string serverTimeString = GetHeaderValue(networkResponse, "server-ts");
			if (!string.IsNullOrEmpty(serverTimeString))
			{
				long serverTime;
				if (long.TryParse(serverTimeString, out serverTime))
				{
					TimeUtility.SetServerTime(serverTime);
				}
				else
				{
					Log.Warning("Header: server-ts does not contain a valid long value: " + serverTimeString);
				}
			}
			else
			{
				Log.Warning("Missing server-ts header");
			}
			
			string success = GetHeaderValue(networkResponse, "success");
			// Only the exact strings "true" and "false" are accepted. Any other value, or a
			// missing header, becomes a Deserialize error that reports the body text and byte
			// count.
			if (success == "true")
			{
				ResponseType response = ThriftUtility.DeserializeBinary<ResponseType>(networkResponse.bodyBytes);
				
				// updates the global user profile copy
				Type type = response.GetType();
				PropertyInfo info;
				if (!propertyInfoCache.TryGetValue(type, out info))
				{
					info = type.GetProperty("UserProfile");
					propertyInfoCache[type] = info;
				}

				if (info != null)
				{
					ThriftProtocol.UserProfile up = info.GetValue(response, null) as ThriftProtocol.UserProfile;
					if (up != null) 
						Singleton<UserProfileManager>.Instance.UpdateUserProfile(up);
				}

				cb(null, response);
			}
			else if (success == "false")
			{
				ThriftProtocol.Error error = ThriftUtility.DeserializeBinary<ThriftProtocol.Error>(networkResponse.bodyBytes);
				cb(error, default(ResponseType));
			}
			else
			{
				var errorMessage = "Missing header: success, bodyString: " + networkResponse.bodyString +
							((networkResponse.bodyBytes != null) ? ", bodyBytes.Length: " + networkResponse.bodyBytes.Length : String.Empty);
				cb(ThriftProtocol.Error.Deserialize(errorMessage), default(ResponseType));
			}
		}
	}
	
	/// <summary>
	/// Signs the request with OAuth using the app key and secret and an empty token. It adds no
	/// session or request id, because no session exists yet.
	/// </summary>
	public static NetworkQueue.Request LoginRequest(LoginCallback cb)

	{
		string url = AppConfig.gameServer + "/Login";
		NetworkQueue.Request req = new NetworkQueue.Request(url, "POST");
		
		req.OAuth ( AppConfig.oauthKey, AppConfig.oauthKeySecret, String.Empty, String.Empty );
		AddCommonHeadersToRequest(req);
		
		ThriftProtocol.LoginRequest msg = new ThriftProtocol.LoginRequest();
		
		req.bodyBytes = ThriftUtility.SerializeBinary(msg);
		req.profile = true;

		req.Callback(delegate(NetworkQueue.Response res)
		{
			ParseNetworkResponse<ThriftProtocol.LoginResponse>(res, delegate(ThriftProtocol.Error error, ThriftProtocol.LoginResponse response)
			{
				if (error != null)
				{
					// Unreachable server: the callback gets the error and a null session.
					if (error.ErrorCode == ThriftProtocol.ErrorCode.Communication)
					{
						Log.Error("Unable to reach the server: " + error.ErrorCode);
						cb(error, response, null);
						return;
					}
					// force client update if thrift version is out of date w/ the server 
					if(error.ErrorCode == ThriftProtocol.ErrorCode.BinaryUpdate) {
						Debug.LogError("Binary Update Required");						
						
						string appStoreUrl = error.BinaryUpdateParams.UpdateUrl;
						
						StandardPopupDataModel.BinaryUpdateRequiredConfig config = new StandardPopupDataModel.BinaryUpdateRequiredConfig();
						config.title = "New Version Available!";
						config.message = error.ErrorString;
						config.url = appStoreUrl;
						config.button = "OK";
						
						StandardPopupDataModel popup = StandardPopupDataModel.BinaryUpdateRequired(config);
						
						PopupManager.Show(popup);
						return;
					}
					// unknown implementation errror or server error
					else {
						Log.Error("GamerServer.LoginRequest: " + error.ErrorString);
						cb(error, response, null);
						return;
					}
				}

				// add in session parameters for new request
				Session session = ParseSessionFromResponse(res);
				// Reads the data-model info into the session built from the Set-Cookie header.
				ParseSessionDMInfoFromResponse(session, response);

				// A zero threshold from the server is treated as 1000 ms.
				if (response.LoginNetworkResponseTime == 0) {
					response.LoginNetworkResponseTime = 1000;
				}

				Debug.Log("Login Request Actual Delay: " + res.timeForRequest * 1000 + "(ms), Threshold: " + response.LoginNetworkResponseTime + "(ms)");
				// timeForRequest is in seconds. For example, 1.2 s becomes 1200 ms, which is above
				// 1000 ms, so the session is marked as bad network.
				if ((res.timeForRequest * 1000) > response.LoginNetworkResponseTime) {
					Debug.Log("Too much lag check your data connection!");
					session.badNetworkSession = true;
				}

				cb(error, response, session);
			});
		} );
		
		return req;
	}

	/// <summary>
	/// Sends the OAuth verifier and the session's Facebook token together with the session cookie
	/// headers. It passes null when generating the request id.
	/// </summary>
	public static NetworkQueue.Request LoginAuthorizeRequest(Session currSession, string oauthVerifier, LoginAuthorizeCallback cb)
	{
		string url = AppConfig.gameServer + "/Login/Authorize";
		NetworkQueue.Request req = new NetworkQueue.Request(url, "POST");
		
		req.OAuth ( AppConfig.oauthKey, AppConfig.oauthKeySecret, String.Empty, String.Empty );
		AddCommonHeadersToRequest(req);
		AddSessionToRequest(currSession, req);
		AddUniqueRequestId(null, req);
		
		ThriftProtocol.LoginAuthorizeRequest msg = new ThriftProtocol.LoginAuthorizeRequest();
		msg.OauthVerifier = oauthVerifier;
		msg.FbToken = currSession.fbToken;
		
		req.bodyBytes = ThriftUtility.SerializeBinary(msg);

		req.Callback(delegate(NetworkQueue.Response res)
		{
			ParseNetworkResponse<ThriftProtocol.LoginAuthorizeResponse>(res, delegate(ThriftProtocol.Error error, ThriftProtocol.LoginAuthorizeResponse response)
			{
				// Unlike login, the callback here runs for every outcome, even after the update
				// popup. Maintenance errors are only logged before being passed on.
				if (error != null)
				{
					if(error.ErrorCode == ThriftProtocol.ErrorCode.BinaryUpdate) {
                        Debug.LogError("Binary Update Required");                      
                        
                        string appStoreUrl = error.BinaryUpdateParams.UpdateUrl;
                        
                        StandardPopupDataModel.BinaryUpdateRequiredConfig config = new StandardPopupDataModel.BinaryUpdateRequiredConfig();
                        config.title = "New Version Available!";
                        config.message = error.ErrorString;
                        config.url = appStoreUrl;
                        config.button = "OK";
                        
                        StandardPopupDataModel popup = StandardPopupDataModel.BinaryUpdateRequired(config);
                        
                        PopupManager.Show(popup);
					}
                    else if (error.ErrorCode == ThriftProtocol.ErrorCode.MaintenanceMessage) {
                        Debug.LogError("Maitenanace Message error: " + error);
                    }
				}
				
				cb(error, response);
			});
		} );
		
		return req;
	}
}
