/*
 * Builds game-server requests and runs them one at a time. GetGameRequest makes the request and
 * serializes the Thrift message into the body. It also attaches a callback that sorts a parsed
 * error by its ErrorCode into retry, restart, popup or pass-through handling. GameRequestQueue
 * keeps at most one request in flight in the shared NetworkQueue and holds the rest in first-in,
 * first-out order. The queue moves on only when a response path calls ProcessNextRequest,
 * RetryCurrentRequest or ClearRequestQueue.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Thrift.Protocol;
using ThriftProtocol;

/// <summary>
/// This file contains common functionality for creating and handling requests to 
/// the game server.
/// </summary>
public class GameRequest
{
	/// <summary>
	/// The response closure captures reqParams, queue and cb, so every branch below can resend,
	/// advance or clear the same queue that sent this request.
	/// </summary>
	public static NetworkQueue.Request GetGameRequest<ResponseType>(
		GameServer.GameRequestParams reqParams, 
		GameRequestQueue queue,
		GameServer.IntermediateCallback<ResponseType> cb) where ResponseType : TBase, new()
	{
		// The endpoint is appended to the server base string as-is, with no separator added.
		string uri = AppConfig.gameServer + reqParams.Endpoint;

		// Create the request
		NetworkQueue.Request request = new NetworkQueue.Request(uri, reqParams.Method);
		
		// Add "common" data to the request (app, version, etc)
		GameServer.AddCommonDataToRequest(reqParams.CurrSession, request);

		// Set the body
		request.bodyBytes = ThriftUtility.SerializeBinary(reqParams.Msg);

		// Register a callback.
		request.Callback(res =>
		{
			// Handle error code (if it exists)
			GameServer.ParseNetworkResponse<ResponseType>(res, (error, response) =>
	   		{
				// HANDLERESPONSE => APP:
				//
				// If there's an error, handle it. Otherwise, pass the data along to the app.
				if (error != null)
				{
					// Let's log it for sure.
					Log.Error("Error Code: " + error.ErrorCode + " Message: " + error.ErrorString);
					
					// Loading popups are removed for every error code, before any code-specific
					// handling.
					LoadingPopupManager.RemoveAllLoadingPopups();
						
					if( error.ErrorCode == ErrorCode.UpdateDataModel )
					{
						Log.Warning("Updating data model");
						
						// Session data-model info is read from the error before the download
						// starts.
						GameServer.ParseSessionDMInfoFromResponse(reqParams.CurrSession, error);
						
						// After the new data model is downloaded, the same request is resent
						// through RetryCurrentRequest; cb is not called on this path.
						Singleton<DataModelManager>.Instance.DownloadAndUpdateDataModel( error.UpdateDataModelParams.DataModelUrl, reqParams, queue, delegate
						{
							queue.RetryCurrentRequest();
						});
					}
					else if ( error.ErrorCode == ErrorCode.SessionExpired)
					{
						Log.Error("SessionExpired");

						// This runs only when the popup's OK button fires it. Clearing the queue
						// first drops every pending request before the restart, and then cb
						// receives the expiry error.
						System.Action clearStackAndRestart = delegate()
						{
							SceneTransitionManager.ClearHistory();
							queue.ClearRequestQueue();

							// Restart
							Singleton<StartupManager>.Instance.Restart();
							cb(error, response);

							SceneTransitionManager.PopToScene(SceneRegistry.Scene.MainMenu);
						};

						// then allow the popup to fire.
						StandardPopupDataModel dm = StandardPopupDataModel.One("Session Expired", "Please log in.", "OK", clearStackAndRestart);
						PopupManager.Show(dm);
					}
					else if (error.ErrorCode == ErrorCode.BinaryUpdate)
					{
						Log.Error("BinaryUpdate");
						// cb is told first, then a popup shows the server's error text and its
						// update URL.
						cb(error, response);

						string url = error.BinaryUpdateParams.UpdateUrl;
						StandardPopupDataModel.BinaryUpdateRequiredConfig config = new StandardPopupDataModel.BinaryUpdateRequiredConfig();
						config.title = "New Version Available!";
						config.message = error.ErrorString;
						config.url = url;
						config.button = "OK";

						StandardPopupDataModel dm = StandardPopupDataModel.BinaryUpdateRequired(config);
						PopupManager.Show(dm);
					}
					else if (error.ErrorCode == ErrorCode.MaintenanceMessage)
					{
						Log.Error("MaintenanceMessage");
                        cb(error, response);

						StandardPopupDataModel dm = StandardPopupDataModel.Maintenance(error.ErrorString);
						PopupManager.Show(dm);
					}
					else if (error.ErrorCode == ErrorCode.Communication)
					{
						Log.Error("Communication error on endpoint: {0}, Error: {1}", reqParams.Endpoint, error.ErrorString);

						// FailSilentlyWithNoRetry is tested before FatalOnError, so a request with
						// both flags set fails silently and the queue advances.
						if (reqParams.FailSilentlyWithNoRetry)
						{
							Log.Error("Failing Silently. No Retry");
							// A null error is passed, so the caller handles whatever response came
							// back as if no error occurred.
							cb(null, response);
							queue.ProcessNextRequest();
						}
						else if (reqParams.FatalOnError)
						{
							Log.Error("Fatal error. Asking to Retry or quit");

							// Only show the retry popup if a standard popup isn't already showing.
							if (PopupManager.PopupCount == 0 || PopupManager.CurrentPopupDM.scene != SceneRegistry.Scene.StandardPopupScene)
							{
								StandardPopupDataModel dm = StandardPopupDataModel.NetworkError(delegate(){
									queue.RetryCurrentRequest(); });
								PopupManager.Show(dm);
							}
							else
							{
								queue.RetryCurrentRequest();
							}
						}
						else
						{
							Log.Error("Non-Fatal error. Notifying.");
							cb(error, response);

							// All requests from the game take high-priority, ie. the game is useless if a request fails
							// unless noted.
							// ** If a request fails, we should do a modal popup **
							StandardPopupDataModel dm = StandardPopupDataModel.NetworkErrorNonFatal(queue.ProcessNextRequest);
							PopupManager.Show(dm);
						}
					}
					else if (error.ErrorCode == ErrorCode.BankError)
					{
						// The suffix gets the code, and then the message if it is present. With
						// both set it reads " IxdalorCode: <code> IxdalorErr: <msg>"; with no
						// params it stays empty.
						string parsedBankError = string.Empty;
						if (error.BankErrorParams != null)
						{
							parsedBankError = parsedBankError + " IxdalorCode: " + error.BankErrorParams.IxdalorErrorCode;
							if (error.BankErrorParams.IxdalorErrorMsg != null)
							{
								parsedBankError = parsedBankError + " IxdalorErr: " + error.BankErrorParams.IxdalorErrorMsg;
							}
						}
						Log.Error("Error while making a bank transaction: " + error.ErrorString +
						          ", [Ixdalor] " + parsedBankError);
						// Bank errors show no popup: cb is told and the queue moves on straight
						// away.
						cb(error, response);
						queue.ProcessNextRequest();
					}
					else
					{
						Log.Error("Unrecognized ErrorCode: " + error.ErrorCode);
						System.Action clearStackAndRestart = delegate()
						{
							PopupManager.HideAllPopups();
							
							SceneTransitionManager.ClearHistory();
							queue.ClearRequestQueue();
							// Restart
							Singleton<StartupManager>.Instance.Restart();
							// Replace the original error with our OutOfSync error.
							error = ThriftProtocol.Error.OutOfSync("OutOfSync: Unrecognized ErrorCode ");


							SceneTransitionManager.PopToScene(SceneRegistry.Scene.MainMenu);
						};
						
						// The popup text has the form "[Code: <code>]: <error string>".
						string errorMessage = "[Code: " + error.ErrorCode + "]: " + error.ErrorString;
						PopupManager.Show(StandardPopupDataModel.OutOfSync(errorMessage, clearStackAndRestart));


						cb(error, response);
					}
				}
				else
				{
					Log.Warning("Endpoint: " + reqParams.Endpoint + " Success!");
                	// On success cb gets a null error, and then the next queued request is sent.
                	cb(null, response);
					queue.ProcessNextRequest();
				}
			});
		});
		
		// Return
		return request;
	}
}

public class GameRequestQueue
{
	/// <summary>
	/// A null value means nothing is in flight, so the next QueueRequest sends its request
	/// immediately.
	/// </summary>
	private NetworkQueue.Request currentRequest;
	private Queue<NetworkQueue.Request> requestQueue = new Queue<NetworkQueue.Request>();

	public NetworkQueue.Request CurrentRequest
	{
		get
		{
			return currentRequest;
		}
	}

	public void QueueRequest(NetworkQueue.Request request)
	{
		// Only one request goes to the NetworkQueue at a time; later ones wait in requestQueue.
		if( currentRequest == null )
		{
			currentRequest = request;
			Singleton<NetworkQueue>.Instance.Enqueue(request);
		}
		else
		{
			requestQueue.Enqueue(request);
		}
	}

	/// <summary>
	/// Hands the oldest waiting request to the NetworkQueue, or marks the queue idle when none
	/// wait.
	/// </summary>
	public void ProcessNextRequest()
	{
		if(requestQueue.Count == 0)
		{
			currentRequest = null;
		}
		else
		{
			currentRequest = requestQueue.Dequeue();
			Singleton<NetworkQueue>.Instance.Enqueue(currentRequest);
		}
	}

	public void ClearRequestQueue()
	{
		requestQueue.Clear();
		currentRequest = null;
	}

	public void RetryCurrentRequest()
	{
		// Expects a request to be in flight. currentRequest is nulled before QueueRequest, so the
		// retry takes the send-now path instead of going behind waiting requests.
		NetworkQueue.Request request = currentRequest;
		currentRequest = null;
		request.ResetState();
		QueueRequest(request);
	}

	public void SendRequest<ResponseType>(
		GameServer.GameRequestParams reqParams, 
		GameServer.IntermediateCallback<ResponseType> cb) where ResponseType : TBase, new()
	{
		// The request is built with this queue, so its response handling drives this queue's
		// progress.
		NetworkQueue.Request request = GameRequest.GetGameRequest<ResponseType>(reqParams, this, cb);
		QueueRequest(request);
	}
}
