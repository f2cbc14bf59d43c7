using System.Collections.Generic;
using UnityEngine;
using Facebook.MiniJSON;

/// <summary>
/// Static wrapper over the FB SDK. Results come back only through the static events, and each event
/// fires only if something has subscribed to it.
/// </summary>
public class FacebookKit
{

	public delegate void FacebookInit(bool _isLogged);

	public delegate void FacebookLoginCallBack(bool _IsLogged, string _UserID);

	public delegate void FacebookInviteFriendsCallBack(bool _HaveError, string Result);

	public delegate void FacebookMeGraphCallBack(Dictionary<string,object> _Result);

    public delegate void FacebookInstalledGraphCallBack(Dictionary<string, object> _Result);

    public delegate void FacebookInvitableGraphCallBack(Dictionary<string, object> _Result);

    public delegate void FacebookPictureProfileGraphCallBack(string _Url);

    public static event FacebookInit OnFBInitComplete;

	public static event FacebookLoginCallBack OnLoginCallBack;

	public static event FacebookInviteFriendsCallBack OnFriendsInviteCallBack;

	public static event FacebookMeGraphCallBack OnMeGraphCallBack;

    public static event FacebookMeGraphCallBack OnInstalledFriendsGraphCallBack;

    public static event FacebookMeGraphCallBack OnInvitableFriendsGraphCallBack;

    public static event FacebookPictureProfileGraphCallBack OnPictureProfileGraphCallBack;

    public static string profilePictureUrl = string.Empty;

	public static void InitFacebook()
	{
		// Call this before any other method here. OnFBInitComplete reports whether a session
		// already exists.
		FB.Init (onInitComplete, OnHideUnity);
	}

	//when facebook sdk is ready for action
	private static void onInitComplete ()
	{
		if (OnFBInitComplete != null)
			OnFBInitComplete (FB.IsLoggedIn);
	}

	//if player leave the app
	private static void OnHideUnity (bool isGameShown)
	{
		// Freezes game time while the SDK hides the game. On return the time scale is set to 1,
		// replacing any value the game had set before.
		if(!isGameShown) 
			// pause the game - we will need to hide
			Time.timeScale = 0;
		else
			// start the game back up - we're getting focus again
			Time.timeScale = 1;
	}

	//login 
	public static void Login(string _Authorization)
	{
		FB.Login (_Authorization, AuthCallback);
	}

	//logout
	public static void LogOut()
	{
		FB.Logout ();
	}

	//after player finished to authorize facebook
	private static void AuthCallback (FBResult result)
	{
		// Success is read from FB.IsLoggedIn, not from the result. A failed or cancelled login
		// reports an empty user ID.
		if (FB.IsLoggedIn) 
		{
			if (OnLoginCallBack != null)
				OnLoginCallBack (true, FB.UserId);
		} 
		else 
		{
			if (OnLoginCallBack != null)
				OnLoginCallBack (false, string.Empty);
		}
	}

	public static bool IsLoggedToFacebook()
	{
		return FB.IsLoggedIn;
	}

	public static string GetUserId()
	{
		return FB.UserId;
	}

	public static void InviteFriend(string facebookID)
	{
		string[] friends = { facebookID };
		FB.AppRequest (message: "Come make some money!", to: friends, data: "",
			title: "Play Connect 4 Friends with me!", callback: InviteFriendsCallBack);
	}

	//callback after user send request for friend invite
	private static void InviteFriendsCallBack (FBResult _Res)
	{
		// A null result, or a reply with neither a "cancelled" nor a "request" key, raises no
		// event. A reply that is not a JSON object counts as cancelled.
		if (_Res != null) 
		{
			Dictionary<string,object> returnData = Json.Deserialize(_Res.Text) as Dictionary<string,object>;
			object obj = 0;
			
			if (returnData == null || returnData.TryGetValue ("cancelled", out obj)) 
			{
				Debug.Log ("Request cancelled");

				// The first argument is true on cancel or failure, and the string then carries the
				// error. On success it is false and the string is the raw reply.
				if (OnFriendsInviteCallBack != null)
					OnFriendsInviteCallBack (true, _Res.Error);

			} 
			else if (returnData.TryGetValue ("request", out obj)) 
			{
				Debug.Log ("Request sent");

				if (OnFriendsInviteCallBack != null)
					OnFriendsInviteCallBack (false, _Res.Text);
			}
		}
	}

	public static void GetMeGraph()
	{
		FB.API ("me", Facebook.HttpMethod.GET, MeGraphCallBack);
	}

	//post to your feed facebook
	public static void PostToFacebookFeed()
	{
		Debug.Log ("PostToFacebookFeed");
		FB.Feed (link: "http://apps.facebook.com/irondome", linkName: "Checkout Iron Dome", linkCaption: "Iron Dome Game", picture: "http://news.bbcimg.co.uk/media/images/76759000/jpg/_76759549_8b0607de-0203-460d-a6e5-025571387471.jpg");
	}

	private static void MeGraphCallBack (FBResult _Res)
	{
		Debug.Log (_Res.Text);
		// The event receives null when the reply is not a JSON object.
		Dictionary<string,object> freindsDictionary = Json.Deserialize(_Res.Text) as Dictionary<string,object>;

		//here is the JSON of Facebook User
		if (OnMeGraphCallBack != null)
			OnMeGraphCallBack(freindsDictionary);
	}

    public static void GetInstalledFriendsGraph()
    {
        // Pictures are requested at 160x160. "installed" marks friends who already have the app.
        FB.API("me/friends?fields=id,name,picture.height(160).width(160),installed", Facebook.HttpMethod.GET, InstalledFriendsGraphCallBack);
    }

    private static void InstalledFriendsGraphCallBack(FBResult _Res)
    {
        Debug.Log(_Res.Text);
        Dictionary<string, object> freindsDictionary = Json.Deserialize(_Res.Text) as Dictionary<string, object>;

        if (OnInstalledFriendsGraphCallBack != null)
            OnInstalledFriendsGraphCallBack(freindsDictionary);
    }

    public static void GetInvitableFriendsGraph()
    {
        FB.API("me/invitable_friends?fields=id,name,picture.width(160).height(160)", Facebook.HttpMethod.GET, InvitableFriendsGraphCallBack);
    }

    private static void InvitableFriendsGraphCallBack(FBResult _Res)
    {
        Debug.Log("///// FacebookKit InvitableFriendsGraphCallBack");
        Dictionary<string, object> freindsDictionary = Json.Deserialize(_Res.Text) as Dictionary<string, object>;

        if (OnInvitableFriendsGraphCallBack != null)
            OnInvitableFriendsGraphCallBack(freindsDictionary);
    }

    public static void GetMyPictureGraph()
    {
        FB.API("me?fields=picture.height(200).width(200)", Facebook.HttpMethod.GET, MyPictureGraphCallBack);
    }

    private static void MyPictureGraphCallBack(FBResult _Res)
    {
        Debug.Log(_Res.Text);
        Dictionary<string, object> freindsDictionary = Json.Deserialize(_Res.Text) as Dictionary<string, object>;

        object returnData = 0;

        // If the reply is not a JSON object or has no "picture" key, the stored URL and the event
        // are left unchanged.
        if (freindsDictionary != null && freindsDictionary.TryGetValue("picture", out returnData))
        {
            // Expects the nesting picture, data, url. The casts throw if a level is missing or has
            // another type.
            profilePictureUrl = (string)((Dictionary<string, object>)((Dictionary<string, object>)returnData)["data"])["url"];

            if (OnPictureProfileGraphCallBack != null)
                OnPictureProfileGraphCallBack(profilePictureUrl);
        }
    }

    /// <summary>
    /// Stays empty until MyPictureGraphCallBack has stored a URL.
    /// </summary>
    public static string GetProfilePictureUrl()
    {
        return profilePictureUrl;
    }
}
