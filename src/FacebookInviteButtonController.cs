using UnityEngine;
using System.Collections.Generic;
using LitJson;
using ThriftProtocol;

public class FacebookInviteButtonController : MonoBehaviour {


	/// <summary>
	/// Static, so the one-second limit holds across every button instance.
	/// </summary>
	private static float lastInviteAttempt = 0;
	
	public void OnFacebookInvite()
	{
		// no rapid-fire invites allowed
		if (Time.realtimeSinceStartup - lastInviteAttempt > 1.0f)
		{
			// save time so that we don't invite people too fast
			lastInviteAttempt = Time.realtimeSinceStartup;
			
			// popup the invitation dialog
			FB.AppRequest(
				message:		"Join the battle!  Play Transformers!",
				to:				null, // null allows the player to choose who to invite
				data:			string.Empty,
				filters:        null,
				maxRecipients:	null,	// null allows as many to be chosen as possible
				objectId:		null,
				title:			"Invite your friends",
				callback:		OnInviteComplete
				);
		}
	}
	
	private void OnInviteComplete(FBResult result)
	{
		// just forward the error
		if (result.Error != null)
		{
			Debug.LogError(result.Error);
			return;
		}
		
		if (result.Text != null)
		{
			
			// The reply is JSON; the chosen recipient ids sit in its "to" array.
			var data = JsonMapper.ToObject(result.Text);
			var to = data["to"];
			if (to != null && to.IsArray)
			{
				var ids = new List<string>();
				for (int i = 0; i < to.Count; ++i)
				{
					// throw 'em on the pile
					ids.Add((string)to[i]);
				}
				
				// let server know about new friend
				var invite = new FacebookInviteRequest();
				invite.AccessToken = FB.AccessToken;
				invite.TargetUsers = ids;
				// The server is told only after the dialog reports recipients. Analytics are
				// recorded only when the server replies without error.
				SessionManager.Instance.InvitesSent(invite, delegate(Error error, UserProfileResponse response) {
					
					if (error != null) {
						Debug.LogWarning("INVITE ERROR: " + error);
					}
					else {
						// track it
		   				var me = UserProfileManager.Instance.UserProfile.UserStats.UserId;
		   				foreach (var friend in invite.TargetUsers) {
		   					TF2Analytics.Instance.FacebookRequestSent_NewUser(me, friend);
		   				}
						Debug.Log("Invites sent to " + string.Join(", ", ids.ToArray()));
					}
				});
			}
		}
	}

}
