/*
 * Wraps Facebook SDK calls for a Unity scene. Awake builds the store share link from Package,
 * publishes itself as the static Instance, and either initializes the SDK or, if it is already
 * initialized, signals app activation. OnHideUnity sets Time.timeScale to 0 while the SDK hides
 * the game and back to 1 afterwards. Public methods start login with three read permissions, share
 * the store link, and list the user's friends as Text objects under the scene object named Grid.
 * Their callbacks mostly just log.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FacebookController : MonoBehaviour
{
    public static FacebookController Instance;
    public string Package;
    private string AppLink = "https://play.google.com/store/apps/details?id=";

    private void Awake()
    {
        // Package must be set before Awake runs, for example in the Inspector, because it is
        // appended to the prefix only here.
        AppLink += Package ;
        Instance = this;
        if (!FB.IsInitialized)
        {
            FB.Init(this.InitCallback, this.OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
            Debug.Log("ActivateApp Facebook SDK");
        }
    }

    private void DeepLinkCallback(IAppLinkResult result)
    {
        // Parsing happens only when the SDK reported a URL; uri.Query keeps its leading question
        // mark.
        if (!String.IsNullOrEmpty(result.Url))
        {
            Uri uri = new Uri(result.Url);
            string urlString = uri.Query;

            string reqKey = "request_ids";
            urlString.IndexOf(reqKey);
        }
    }

    public void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }


    public void LoginFacebook()
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");
        FB.LogInWithReadPermissions(permissions, this.AuthCallback);
    }
    public void AuthCallback(ILoginResult result)
    {
        // This checks the SDK's login state rather than the result, so every outcome without a
        // logged-in user is logged as a cancellation, including errors.
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            // Print current access token's User ID
            Debug.Log(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    public void ShareLink()
    {
       print(1111);
       FB.ShareLink(new Uri(AppLink),callback :ShareCallback);
    }
    void ShareCallback(IShareResult result)
    {
        // A cancelled share and an errored share take the same branch; a success without a PostId
        // logs nothing.
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!String.IsNullOrEmpty(result.PostId))
        {
            // Print post identifier of the shared content
            Debug.Log(result.PostId);
        }
    }

    public void ShareImage()
    {
    }

    public void InviteFriend()
    {
        // Each entry of ResultList becomes a new GameObject with a Text showing the entry's
        // ToString. Each one is parented to the object named Grid, which must exist when the
        // response arrives.
        FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", HttpMethod.GET, result =>
        {
            foreach (var f in result.ResultList)
            {
                GameObject itemTxt = new GameObject();
                itemTxt.transform.parent = GameObject.Find("Grid").transform;
                itemTxt.AddComponent<Text>().text = f.ToString();
            }
        });


        FB.Mobile.ShareDialogMode = ShareDialogMode.FEED;
    }
    public void Callback(IGraphResult result)
    {
    }

    public void HandleResult(IResult result)
    {
        if (result == null)
        {
            return;
        }

        if (!String.IsNullOrEmpty(result.Error))
        {
        }
        else if (result.Cancelled)
        {
        }
        else if (!String.IsNullOrEmpty(result.RawResult))
        {
        }
    }
}
