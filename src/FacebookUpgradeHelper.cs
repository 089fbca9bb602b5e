/*
 * Links the current player to Facebook through a chain of callbacks that runs as a coroutine.
 * FB.Login asks for the email permission. Once the player is logged in, a Graph call to /me
 * fetches the id, names and picture, and these go with the access token to
 * Ixdalor.Auth.executeUserUpgradeWithParams. On success the token is sent to the game server
 * through SessionManager.FacebookConnect, and a thank-you popup is shown. Each callback branch
 * shown ends by setting the captured local done, which the coroutine polls once a frame, so a
 * caller that yields on AttemptFacebookUpgrade resumes after the chain finishes. Failures at the
 * Graph or upgrade step log out of Facebook, while a server error is only logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using LitJson;
using ThriftDataModel;
using UnityEngine;

public class FacebookUpgradeHelper {

    public static IEnumerator AttemptFacebookUpgrade() {

        // Shared by all the nested callbacks below; each final branch sets it to true so the wait
        // loop at the end can exit.
        bool done = false;

        FB.Login("email", delegate(FBResult result) {

            if (FB.IsLoggedIn) {
            
                string userIdentifier = Singleton<UserProfileManager>.Instance.UserProfile.UserStats.FacebookId;
            
                JsonData facebookProfile = null;
            
                // Limits the /me response to the fields read below; picture arrives as a nested
                // object that holds data.url.
                Dictionary<string, string> queryParams = new Dictionary<string, string>() { {"fields",  "picture,id,first_name,last_name"} }; 
                
                FB.API("/me", Facebook.HttpMethod.GET, delegate(FBResult resultGraph) {
            
                    if (resultGraph.Error != null) {
            
                        // get the error for a connect message.
                        Log.Error(resultGraph.Error);

                        // Logging out undoes the login, so a failed attempt does not leave the
                        // player logged in.
                        FB.Logout();
                        done = true;
                    } else {

                        // Update user params on the server.
                        facebookProfile = JsonMapper.ToObject(resultGraph.Text);
                    
                        string id = (string) facebookProfile["id"];
                    
                        string first = (string) facebookProfile["first_name"];
                    
                        string last = (string) facebookProfile["last_name"];
                    
                        string photo = (string) facebookProfile["picture"]["data"]["url"];
                    
                        string token = FB.AccessToken;
                    
                        // Keys and values are paired by position, so both lists must keep the same
                        // order and length.
                        var upgradeParamKeys = new List<string>() { "UPGRADE_TYPE", "FACEBOOK_ID", "FACEBOOK_TOKEN", "FIRST_NAME", "LAST_NAME", "PHOTO" };
                    
                        var upgradeParamValues = new List<string>() { "facebook", id, token, first, last, photo };
                    
                        Ixdalor.Auth.executeUserUpgradeWithParams(upgradeParamKeys, upgradeParamValues, 
                            delegate(Ixdalor.CancelableAPIStatus status, Ixdalor.Error error) {
                            
                            if (status == Ixdalor.CancelableAPIStatus.CancelableAPIStatusSuccess) {

                                var request = new ThriftProtocol.FacebookConnectRequest();
                            
                                request.AccessToken = FB.AccessToken;
                            
                                Singleton<SessionManager>.Instance.FacebookConnect(
                                    request, delegate(ThriftProtocol.Error serverError, ThriftProtocol.FacebookConnectResponse response) {

                                        if (serverError != null) {

                                            Debug.LogError(serverError);                    
                                        }
                                        else {
                                            ShowThankYouDialog();
                                        }

                                        done = true; 
                                    }
                                );
                            
                            } else {

                                FB.Logout();
                                
                                // The upgrade failed.
                                Debug.LogError("Ixdalor Upgrade failed: " + error);
                                
                                done = true;
                            }
                        });
                    }
                }, queryParams);
            } else {

                done = true;
            }
        });

        while (!done) {

            // Yields once per frame until one of the callbacks sets done.
            yield return 0;
        }
    }

    /// <summary>
    /// When okAction is given, it is handed to the popup as the action for its OK button.
    /// </summary>
    public static void ShowThankYouDialog(Action okAction = null) {

        var popup = StandardPopupDataModel.Ok(
            "Thank you!",
            "Thanks for connecting to Facebook!  Check the Inbox for a reward!",
            okAction,
            StandardPopupDataModel.StandarPopupType.Normal
        );

        PopupManager.Show(popup);
    }
}
