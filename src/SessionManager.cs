/*
 * Runs the client's login handshake and then sends game-server calls over the session it creates.
 * Connect reruns ConnectInternal until an attempt ends without connectError. ConnectInternal
 * chains async steps in a fixed order, polling a shared done flag once per frame between them, and
 * fills serverSession, ixdalorUserProfile, inventory and the DataModelManager's data model. The
 * connectError and ixdalorLoggedIn flags are written both by these callbacks and from outside
 * through the two write-only login properties. The request wrappers all pass serverSession, which
 * stays null until the first login step succeeds, so they depend on Connect having run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using ThriftProtocol;

using Ixdalor;
using Facebook;
using LitJson;

using Thrift;
using Thrift.Transport;

using Error = ThriftProtocol.Error;

/// <summary>
/// StartCoroutine is called unqualified, so it comes through the Singleton base, which also
/// supplies the Instance used by the static Inventory property.
/// </summary>
public class SessionManager : Singleton<SessionManager> {
	#region members
	/// <summary>
	/// Assigned only in the LoginRequest callback of ConnectInternal; every request wrapper passes
	/// it into GameRequestParams, and BadNetworkConnection reads its flag.
	/// </summary>
	private GameServer.Session serverSession = null;
	/// <summary>
	/// Set by the People.getCurrentUser callback during ConnectInternal; an error there leaves it
	/// unchanged and fails the attempt instead.
	/// </summary>
	public Ixdalor.User ixdalorUserProfile = null;

	/// <summary>
	/// Replaced with a new ClientInventory on each successful authorize reply, so it is null until
	/// the first such reply.
	/// </summary>
	private ClientInventory inventory = null;

	/// <summary>
	/// Shared failure flag for one connect attempt; set by the server, Ixdalor and Facebook
	/// callbacks, by WaitForDataModel and by IxdalorLoginFailed, and checked by ConnectInternal
	/// after each await.
	/// </summary>
	private bool connectError = false;
	
	/// <summary>
	/// Changed only by the two write-only login properties; ConnectInternal does not reset it, so a
	/// new attempt starts with whatever value the last one left.
	/// </summary>
	private bool ixdalorLoggedIn = false;
	#endregion
	
	/// <summary>
	/// Static shortcut to the singleton's inventory; null until a login authorize request has
	/// succeeded.
	/// </summary>
	public static ClientInventory Inventory { get { return Instance.inventory; } }

	#region properties
	/// <summary>
	/// Reports false whenever no session has been created yet, rather than touching the null
	/// serverSession.
	/// </summary>
	public bool BadNetworkConnection {
		get {
			if(serverSession != null)
			{
				return serverSession.badNetworkSession;
			}
			return false;
		}
	}
	#endregion
	
	/// <summary>
	/// One queue serves every call; the login requests go through QueueRequest and their callbacks
	/// call ProcessNextRequest themselves once the reply is handled, while the wrappers use
	/// SendRequest.
	/// </summary>
	private GameRequestQueue requestQueue = new GameRequestQueue();
	
	/// <summary>
	/// Does not give up: after each failed attempt it shows the error popup, polls every 0.25 s
	/// until the popup is closed, then waits 5 s more. For example, a popup closed after 1 s means
	/// the next attempt starts roughly 6 s after the failure.
	/// </summary>
	public IEnumerator Connect()
	{
		while(true)
		{
			// Cleared before each attempt so that a failure left from the previous attempt does
			// not end the new one at its first check.
			connectError = false;
			
			yield return StartCoroutine(ConnectInternal());
			
			if(!connectError)
				break;
			
			Log.Warning( "Connect failure. Showing error message. Will retry soon." );
			AssetBundleDownloadError.Instance.ShowAssetBundleDownloadErrorPopup();
			while( AssetBundleDownloadError.Instance.showingErrorPopup )
			{
				yield return new WaitForSeconds(0.25f);
			}
			yield return new WaitForSeconds(5f);
		}
	}

	/// <summary>
	/// Write-only flag: any assigned value, even false, marks the Ixdalor login as succeeded and
	/// clears connectError.
	/// </summary>
	public bool IxdalorLoginSucceeded
	{
		set {
			ixdalorLoggedIn = true;
			connectError = false;
		}
	}

	/// <summary>
	/// Write-only flag: any assigned value marks the Ixdalor login as failed and sets connectError,
	/// which ends ConnectInternal and makes Connect retry.
	/// </summary>
	public bool IxdalorLoginFailed
	{
		set {
			ixdalorLoggedIn = false;
			connectError = true;
		}
	}
	
	/// <summary>
	/// Order: game-server login (yields the temporary OAuth token and data model URL), Ixdalor
	/// session login, Facebook init and optional Facebook-based Ixdalor login, interactive login if
	/// still needed, Ixdalor user fetch, token authorization, data model load, then the server
	/// authorize request. Any step that sets connectError ends the attempt early.
	/// </summary>
	private IEnumerator ConnectInternal()
	{
		// Runs on every attempt, including retries.
		UserProfileManager.Instance.Init();
		
		// These locals are captured by the callbacks below; done is reused as the wait flag for
		// every async step.
		string tempRequestToken = null;
		string dataModelUrl = null;
		bool done = false;
		
		// On failure only connectError is set and serverSession keeps its earlier value; done is
		// set on both paths so the wait below always ends once a reply arrives.
		requestQueue.QueueRequest(GameServer.LoginRequest((ThriftProtocol.Error err, LoginResponse response, GameServer.Session session) => {
			if(err == null && session != null)
			{
				serverSession = session;
				dataModelUrl = session.dataModelUrl;
				tempRequestToken = response.OauthToken;
			}
			else
			{
				Log.Error( "SessionManager: GameServer.LoginRequest: " + err.ErrorString );
				connectError = true;
			}
			
			done = true;
			requestQueue.ProcessNextRequest();
		}));

		// Yielding 0 resumes the coroutine on the next frame, so this polls once per frame until
		// the callback runs.
		while(!done) { yield return 0; }
		
		if(connectError)
		{
			yield break;
		}
		
		// The data model download starts here and runs in the background while the Ixdalor and
		// Facebook steps proceed; it is awaited later by WaitForDataModel.
		WWW dataModelDownload = new WWW(dataModelUrl);

		done = false;

		// The name and value lists are paired by index.
		List<string> paramNames = new List<string>{"LOGIN_TYPE"};
		List<string> paramValues = new List<string>{"establish_session"};

		// Only success and error statuses change the flags; any other status just sets done,
		// leaving ixdalorLoggedIn false so the flow goes on to the Facebook path or the login
		// scene.
		Ixdalor.SocialService.executeLoginWithParams(paramNames, paramValues, 
		                            delegate (Ixdalor.CancelableAPIStatus status, Ixdalor.Error error) {
			if (status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess)
			{
				IxdalorLoginSucceeded = true;
			}
			else if (status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusError)
			{
				IxdalorLoginFailed = true;
			}
			done = true;
		});

		while(!done) { yield return 0; }

		if(connectError)
		{
			yield break;
		}

		done = false;
		// Facebook is initialized on every path, even when the session login above already
		// succeeded.
		FB.Init(delegate () { done = true; });
		
		while(!done) { yield return 0; }
		
		// if want to use facebook, check for existing valid session
		if(!ixdalorLoggedIn && FB.IsLoggedIn)
		{
			// Reached only when the session login did not succeed and Facebook already reports a
			// login, so its profile can be used for a Facebook-based Ixdalor login.
			done = false;
			JsonData facebookProfile = null;
			
			Dictionary<string,string> parameters = new Dictionary<string, string>();
			// The picture field comes back as a nested object, which is why the URL is read below
			// through picture.data.url.
			parameters["fields"] = "picture,id,first_name,last_name";
			
			FB.API("/me", Facebook.HttpMethod.GET, delegate(FBResult resultGraph) {
				if(resultGraph.Error != null)
				{
					Log.Error( resultGraph.Error );
					done = true;
					connectError = true;
				}
				else
				{
					facebookProfile = JsonMapper.ToObject(resultGraph.Text);
					done = true;
				}
			}, parameters);
			
			while(!done) { yield return 0; }
			// Either a Graph API error or a missing profile ends the attempt; the null case exits
			// without setting connectError.
			if(connectError || facebookProfile == null)
			{
				yield break;
			}
			
			done = false;
			
			string fbID = (string)facebookProfile["id"];
			string firstName = (string)facebookProfile["first_name"];
			string lastName = (string)facebookProfile["last_name"];
			string picture = (string)facebookProfile["picture"]["data"]["url"];
			string fbToken = FB.AccessToken;
			
			// Names and values are matched by position, so both lists must keep the same order and
			// length.
			paramNames = new List<string>{
				"LOGIN_TYPE", 
				"FACEBOOK_ID", 
				"FACEBOOK_TOKEN",
				"FIRST_NAME",
				"LAST_NAME",
				"PHOTO"};
	
			paramValues = new List<string>{
				"facebook", 
				fbID,
				fbToken,
				firstName,
				lastName,
				picture};

			// Every status sets done here; a status that is neither success nor error leaves
			// ixdalorLoggedIn false, which sends the flow to the login scene below.
			Ixdalor.SocialService.executeLoginWithParams(paramNames, paramValues, 
                                        delegate (Ixdalor.CancelableAPIStatus status, Ixdalor.Error error) {
				if (status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess)
				{
					done = true;
					IxdalorLoginSucceeded = true;
				}
				else if (status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusError)
				{
					done = true;
					IxdalorLoginFailed = true;
				}
				else
				{
					done = true;
				}
			});
			
			while(!done) { yield return 0; }
			
			if(connectError)
			{
				yield break;
			}
		}

		// Tracks whether WaitForDataModel has already run in this attempt, so the download is
		// parsed at most once.
		bool dataModelDone = false;
		// show login if not logged into chosen service
		if(!ixdalorLoggedIn)
		{
			// The data model is parsed and handed to DataModelManager before the login scene is
			// pushed.
			yield return StartCoroutine(WaitForDataModel(dataModelDownload));
			dataModelDone = true;
			SceneTransitionManager.PushToScene(SceneRegistry.Scene.Login);
		}
		
		// Waits for the login scene to report through IxdalorLoginSucceeded or IxdalorLoginFailed;
		// nothing here times out.
		while(!ixdalorLoggedIn && !connectError)
		{
			yield return 0;
		}
		
		if(connectError)
		{
			yield break;
		}

		// grab ixdalor user profile
		done = false;
		// Failure is judged by a non-null error, not by the status value.
		People.getCurrentUser(delegate (Ixdalor.SimpleAPIStatus status, Ixdalor.Error error, Ixdalor.User user) {
			if (error != null) {
				connectError = true;
			} else {
				ixdalorUserProfile = user;
			}
			done = true;
		});

		while(!done) { yield return 0; }
		if(connectError)
		{
			yield break;
		}

		string verifierToken = null;
		done = false;
		// Authorize a temporary token and retrieve the verifier
		Ixdalor.Auth.authorizeToken(tempRequestToken, delegate (SimpleAPIStatus status, Ixdalor.Error error, string verifier) {
			// Any status other than success fails the attempt, and the early return keeps
			// verifierToken null.
			if(status != SimpleAPIStatus.SimpleAPIStatusSuccess)
			{
				connectError = true;
				done = true;
				return;
			}

			verifierToken = verifier;
			done = true; 
		});

		while(!done) { yield return 0; }
		
		if(connectError)
		{
			yield break;
		}
		
		// Covers the path where Ixdalor login succeeded without the login scene, so the data model
		// has not been loaded yet.
		if(!dataModelDone)
		{
			dataModelDone = true;
			yield return StartCoroutine(WaitForDataModel(dataModelDownload));
		}
		
		// The wait below needs both done and userProfileUpdated; this flag can be set either by
		// the Updated event or by the authorize callback itself.
		bool userProfileUpdated = false;
		UserProfileManager.UpdatedCallback userProfileUpdatedHandler = null;
		// The handler is declared null first so the lambda can refer to itself and unsubscribe on
		// the first Updated event.
		userProfileUpdatedHandler = (newUserProfile) => {
			userProfileUpdated = true;
			UserProfileManager.Instance.Updated -= userProfileUpdatedHandler;
		};
		UserProfileManager.Instance.Updated += userProfileUpdatedHandler;

		done = false;
		
		// for FB tracking
		if (FB.IsLoggedIn) {
			// Set before the authorize request is built so the token travels with the session
			// object passed to it.
			serverSession.fbToken = FB.AccessToken;
		}

		// Both branches set userProfileUpdated and done, so the wait below cannot hang on the
		// Updated event. A non-null FbInviteStats on success triggers a new-user analytics event
		// with the sender's ids and the current Facebook user id.
		requestQueue.QueueRequest(GameServer.LoginAuthorizeRequest(serverSession, verifierToken, (ThriftProtocol.Error err, LoginAuthorizeResponse response) => {
			if(err == null)
			{
				if (response.UserProfile.FbInviteStats != null) {

					long senderIxdalorId = response.UserProfile.FbInviteStats.SenderIxdalorId;
					string senderFacebookId = response.UserProfile.FbInviteStats.SenderFacebookId;
					string receiverFacebookId = FB.UserId;

					TF2Analytics.Instance.FacebookRequestAccept_NewUser(senderIxdalorId, senderFacebookId, receiverFacebookId);
				}
				
				userProfileUpdated = true;
				
				Log.Warning( "UserProfileManager: " + response.UserProfile );
				
				// A fresh inventory is made for each successful authorization.
				inventory = new ClientInventory();
			}
			else
			{
				Log.Warning( "Error: " + err.ErrorString );
				userProfileUpdated = true;
				connectError = true;
			}
			done = true;
			requestQueue.ProcessNextRequest();
		}));
		
		while(!done || !userProfileUpdated) { yield return 0; }
		
		if(connectError)
		{
			yield break;
		}
	}
	
	/// <summary>
	/// Yields the WWW until the download finishes; on error it sets connectError and returns
	/// without touching DataModelManager. Otherwise it takes the MD5 of the raw bytes, reads a
	/// DataModel from those same bytes with the Thrift compact protocol, stores the hash on it,
	/// publishes it and logs it.
	/// </summary>
	private IEnumerator WaitForDataModel( WWW dataModelDownload )
	{
		yield return dataModelDownload;
		
		if(dataModelDownload.error != null)
		{
			Log.Error("DataModel download error:" + dataModelDownload.error);
			connectError = true;
			yield break;
		}
		
		// hash of the downloaded data model
		string dataModelHash = HashUtility.MD5( dataModelDownload.bytes );
		
		MemoryStream stream = new MemoryStream(dataModelDownload.bytes);
			
		// Only an input stream is given, since the transport here is only read from.
		TTransport transport = new TStreamTransport(stream, null);
		
		Thrift.Protocol.TProtocol protocol = new Thrift.Protocol.TCompactProtocol(transport);
		ThriftDataModel.DataModel dm = new ThriftDataModel.DataModel();
		dm.Read(protocol);
		dm.Md5Hash = dataModelHash;
		
		DataModelManager.Instance.DataModel = dm;
		DataModelManager.Instance.DataModel.LogDataModel();
	}

	/** Data Model Thrift requests **/
	public void TestThrift(Action<TestThriftResponse> cb)
	{	
		// The server error argument is not consulted: success means VerifyThriftTestResponse did
		// not throw, and any exception it throws is reported as succeeded false.
		GameServer.GameRequestParams request;
		request = new GameServer.GameRequestParams(serverSession, "/Debug/TestThrift", ThriftTest.MakeThriftTestRequest());
		request.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.ThriftTestResponse>( request, (err, intermediateResponse) => {
			// Setting the struct's only field assigns the whole struct, so it can be passed to cb
			// unset until then.
			TestThriftResponse response;
			
			try {
				ThriftTest.VerifyThriftTestResponse(intermediateResponse);
				response.succeeded = true;
			} catch(Exception) {
				response.succeeded = false;
			}
			
			cb(response);
		});
	}
	
	/// <summary>
	/// As in the wrappers that follow, the request is sent on the current serverSession to a fixed
	/// path with FatalOnError set, and the error and response go straight to cb.
	/// </summary>
	public void StartMission(ThriftProtocol.Mission.MissionStartRequest request, 
			Action<Error, ThriftProtocol.Mission.MissionStartResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Mission/Start", request);
		req.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.Mission.MissionStartResponse>( req, (err, response) => {
			cb(err, response);
		});
	}
	
	public void FinishMission(ThriftProtocol.Mission.MissionFinishRequest request,
			Action<Error, ThriftProtocol.Mission.MissionFinishResponse> cb)
	{	
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Mission/Finish", request);
		req.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.Mission.MissionFinishResponse>( req, (err, response) => {
			cb(err, response);
		});
	}
	
	/// <summary>
	/// The path is built from type, so a type of "Weapon" posts to "/Equipment/SetWeapon". On
	/// success the returned equipment map is copied into the cached user profile and
	/// UpdateUserProfile runs before cb is called.
	/// </summary>
	public void SetEquipment(string type, ThriftProtocol.Equipment.SetEquipmentRequest request,
            Action<Error, ThriftProtocol.Equipment.SetEquipmentResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Equipment/Set" + type, request);
		req.FatalOnError = true;

		requestQueue.SendRequest<ThriftProtocol.Equipment.SetEquipmentResponse>( req, (err, response) => {
			if (err == null)
			{
				UserProfileManager.Instance.UserProfile.EquipmentByCharacterId = response.EquipmentByCharacterId;
				UserProfileManager.Instance.UpdateUserProfile(UserProfileManager.Instance.UserProfile);
			}
			cb(err, response);
		});
	}
	
	public void UpgradeGear(ThriftProtocol.Equipment.UpgradeGearRequest request, 
			Action<Error, ThriftProtocol.Equipment.UpgradeGearResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Equipment/Upgrade", request);
		req.FatalOnError = true;

		requestQueue.SendRequest<ThriftProtocol.Equipment.UpgradeGearResponse>( req, (err, response) => {
			cb(err, response);
		});
	}
	
	public void EvolveCharacter(ThriftProtocol.Equipment.EvolveCharacterRequest request, 
			Action<Error, ThriftProtocol.Equipment.EvolveCharacterResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Equipment/EvolveCharacter", request);
		req.FatalOnError = true;

		requestQueue.SendRequest<ThriftProtocol.Equipment.EvolveCharacterResponse>( req, (err, response) => {
			cb(err, response);
		});
	}
	
	public void GachaSpin(ThriftProtocol.GachaSpinRequest request,
			Action<Error, ThriftProtocol.GachaSpinResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Gacha/2/Spin", request);
		req.FatalOnError = true;

		requestQueue.SendRequest<ThriftProtocol.GachaSpinResponse>( req, (err, response) => {
			cb(err, response);
		});
	}
	
	public void UnlockCharacter(ThriftProtocol.Equipment.UnlockCharacterRequest request,
			Action<Error, ThriftProtocol.Equipment.UnlockCharacterResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Equipment/UnlockCharacter", request);
		req.FatalOnError = true;

		requestQueue.SendRequest<ThriftProtocol.Equipment.UnlockCharacterResponse>( req, (err, response) => {
			cb(err, response);
		});
	}
	
	/// <summary>
	/// Replies with a full UserProfileResponse rather than a gear-specific response.
	/// </summary>
	public void SellGear(ThriftProtocol.Equipment.SellGearRequest request,
            Action<Error, UserProfileResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Equipment/SellGear", request);
		req.FatalOnError = true;

		requestQueue.SendRequest<ThriftProtocol.UserProfileResponse>( req, (err, response) => {
			cb(err, response);
		});
	}
	
	public void ConsumeCurrency(ThriftProtocol.ConsumeCurrencyRequest request,
			Action<Error, ConsumeCurrencyResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Equipment/ConsumeCurrency", request);
		req.FatalOnError = true;

		requestQueue.SendRequest<ThriftProtocol.ConsumeCurrencyResponse>( req, (err, response) => {
			cb(err, response);
		});
	}
	
	public void RefreshUserProfile(ThriftProtocol.GetRequest request,
            Action<Error, UserProfileResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Sync/UserProfile", request);
		req.FatalOnError = true;

		requestQueue.SendRequest<ThriftProtocol.UserProfileResponse>( req, (err, response) => {
			cb(err, response);
		});
	}

	/// <summary>
	/// Sends and receives the same TransactionMessage type.
	/// </summary>
	public void CompleteIAPTransaction(ThriftProtocol.TransactionMessage request, Action<Error, ThriftProtocol.TransactionMessage> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Bank/CloseIAP", request);
		req.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.TransactionMessage>( req, (err, response) => {
			cb(err, response);
		});
	}

	public void ClaimGift(ThriftProtocol.ClaimGiftRequest request, Action<Error, ClaimGiftResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Gift/ClaimOne", request);
		req.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.ClaimGiftResponse>( req, (err, response) => {
			cb(err, response);	
		});
	}
	
	/// <summary>
	/// This wrapper, InvitesSent and PurchaseStoreItem are the only ones that set FatalOnError to
	/// false.
	/// </summary>
	public void FacebookConnect( FacebookConnectRequest request, Action<Error, FacebookConnectResponse> cb )
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/FB/Connect", request);
		req.FatalOnError = false;
		
		requestQueue.SendRequest<ThriftProtocol.FacebookConnectResponse>( req, (err, response) => {
			cb(err, response);	
		});
	}
	
	public void InvitesSent(FacebookInviteRequest request, Action<Error, UserProfileResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/FB/Invite", request);
		req.FatalOnError = false;
		
		requestQueue.SendRequest<ThriftProtocol.UserProfileResponse>( req, (err, response) => {
			cb(err, response);	
		});
	}

	/// <summary>
	/// Posts a PurchaseCurrencyRequest to the store purchase path.
	/// </summary>
	public void PurchaseStoreItem(ThriftProtocol.Equipment.PurchaseCurrencyRequest request, 
			Action<Error, ThriftProtocol.Equipment.PurchaseCurrencyResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Store/Purchase", request);
		req.FatalOnError = false;
		
		requestQueue.SendRequest<ThriftProtocol.Equipment.PurchaseCurrencyResponse>( req, (err, response) => {
			cb(err, response);
		});
	}

	// DEBUG
	public void DebugGiveCurrency( ThriftProtocol.Debug.ChangeCurrencyRequest request, Action<Error, ThriftProtocol.Debug.DebugResponse> cb )
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Debug/ChangeCurrency", request);
		req.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>( req, (err, response) => {
			cb(err, response);	
		});
	}
	
	public void DebugUnlockCharacters(ThriftProtocol.Debug.UnlockAllCharactersRequest request, Action<Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Debug/UnlockAllCharacters", request);
		req.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>( req, (err, response) => {
			cb(err, response);
		});
	}
	
	public void DebugGiveEquipment(ThriftProtocol.Debug.AddAllEquipmentRequest request, Action<Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Debug/AddAllEquipment", request);
		req.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>( req, (err, response) => {
			cb(err, response);
		});
	}
	
	public void DebugLevelCharacter(ThriftProtocol.Debug.SetCharacterLevelRequest request, Action<Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Debug/SetCharacterLevel", request);
		req.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>( req, (err, response) => {
			cb(err, response);
		});
	}

	public void DebugAddGift(ThriftProtocol.Gift request, Action<Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Debug/AddGift", request);
		req.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>( req, (err, response) => {
			cb(err, response);	
		});
	}

	/// <summary>
	/// The request body is itself an Error object.
	/// </summary>
	public void DebugSimulateError(ThriftProtocol.Error request, Action<Error, ThriftProtocol.Debug.DebugResponse> cb)
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Debug/SimulateError", request);
		req.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>( req, (error, response) => {
			cb(error, response);	
		});
	}

	/// <summary>
	/// Sends to the "/Debug/UnlockAllMissions" path with a plain GetRequest.
	/// </summary>
	public void DebugUnlockAllLevels( GetRequest request, Action<Error, ThriftProtocol.Debug.DebugResponse> cb )
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Debug/UnlockAllMissions", request);
		req.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>( req, ( err, response ) => {
			cb( err, response );
		} );
	}

	/// <summary>
	/// Sends a plain GetRequest to the account reset path.
	/// </summary>
	public void DebugResetAccount( GetRequest request, Action<Error, ThriftProtocol.Debug.DebugResponse> cb )
	{
		GameServer.GameRequestParams req;
		req = new GameServer.GameRequestParams(serverSession, "/Debug/ResetAccount", request);
		req.FatalOnError = true;
		
		requestQueue.SendRequest<ThriftProtocol.Debug.DebugResponse>( req, (err, response) => {
			cb( err, response );
		} );
	}

	/// <summary>
	/// Result passed to the TestThrift callback; succeeded is true only when the response passed
	/// verification.
	/// </summary>
	public struct TestThriftResponse {
		public bool succeeded;
	}
}
