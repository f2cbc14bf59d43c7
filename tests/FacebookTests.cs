/*
 * Tests the game end to end: each test starts a fresh scene through the Game harness, logs in with
 * a Facebook profile file written by Profile, then checks lobby text, friend lists, the App42 user
 * service, game server mail, AppWarp private chats, invite callbacks, logout, row pictures, push
 * delivery and the friend list's binary search. Login sets FACEBOOK_PROFILE only for the login tap
 * and then waits for the lobby's message centre button. A Friend object stands in for the
 * opponent's client and is pumped inside Game.Until conditions so its chats arrive while the game
 * runs. The tests share the scene, environment variables and static events, so the harness's
 * assembly attribute runs them one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.listener;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using UnityEngine;
using Xunit;

public class FacebookTests
{
	/// <summary>
	/// Me is the id in the profile JSON; Email is also the profile's email and is passed as
	/// DeviceUniqueIdentifier in the server queries below.
	/// </summary>
	const string Me = "7001", Email = "lea.tal@example.com";

	/// <summary>
	/// Records the App42 answer.
	/// </summary>
	class Answer : App42CallBack
	{
		/// <summary>
		/// Got holds the result on success or the exception on failure, so a test tells them apart
		/// by type with IsType or IsNotType.
		/// </summary>
		public object Got;
		public void OnSuccess(object r) { Got = r; }
		public void OnException(Exception e) { Got = e; }
	}

	/// <summary>
	/// The opponent's AppWarp client: records the private chats it receives.
	/// </summary>
	class Friend : NotifyListener
	{
		public readonly WarpClient C = new WarpClient();
		public readonly List<string> Chats = new List<string>();

		public Friend(string id)
		{
			// The listener is registered before Connect so nothing sent from the connect onward is
			// missed.
			C.AddNotificationListener(this);
			C.Connect(id);
			C.JoinLobby();
		}

		public void onPrivateChatReceived(string sender, string message) { Chats.Add(message); }

		/// <summary>
		/// Used as a Game.Until condition: each time the harness checks it, this client first
		/// handles its pending messages, then the condition is read.
		/// </summary>
		public bool Until(Func<bool> condition)
		{
			C.Update();
			return condition();
		}
	}

	/// <summary>
	/// A profile of our own: Lea, installed friends Ben (7002) and Gil (7003), invitable Ada and Eli; each
	/// picture its own file.
	/// </summary>
	static string Profile()
	{
		string dir = Path.Combine(Path.GetTempPath(), "t3-facebook"), file = Path.Combine(dir, "profile.json");
		Directory.CreateDirectory(dir);
		foreach (string p in new[] { "me", "f1", "f2", "i1", "i2" })
		{
			// Overwrite is allowed so a second run in the same temp folder does not fail on
			// existing files.
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", "blank.png"), Path.Combine(dir, p + ".png"), true);
		}
		// Friends are written out of order (7003 before 7002, inv-7005 before inv-7004), so the
		// asserted lists show the game reorders them.
		File.WriteAllText(file, @"{""me"":{""id"":""7001"",""name"":""Lea Tal"",""first_name"":""Lea"",""last_name"":""Tal"",""email"":""lea.tal@example.com"",""picture"":""me.png""},
""friends"":[{""id"":""7003"",""name"":""Gil Noy"",""installed"":true,""picture"":""f2.png""},{""id"":""7002"",""name"":""Ben Ora"",""installed"":true,""picture"":""f1.png""}],
""invitable_friends"":[{""id"":""inv-7005"",""name"":""Eli Zur"",""picture"":""i2.png""},{""id"":""inv-7004"",""name"":""Ada Ron"",""picture"":""i1.png""}]}");
		return file;
	}

	static SC_ForInALine_GameEngine Login(Action before = null)
	{
		Game.Start();
		if (before != null)
		{
			// Runs after Game.Start, so setup such as an App42 user or a connected friend client
			// survives Start's resets.
			before();
		}
		try
		{
			Environment.SetEnvironmentVariable("FACEBOOK_PROFILE", Profile());
			Game.Tap("Btn_Buttons_Menu_MainMenu_FacebookLogin");
		}
		finally
		{
			// Cleared even when the tap's assertion fails, so a later Start sees no profile.
			Environment.SetEnvironmentVariable("FACEBOOK_PROFILE", null);
		}
		Game.Until(() => Game.Shown("Btn_Buttons_Menu_Lobby_MessageCenter"), 10);
		return Game.Engine;
	}

	static string Texture(string row)
	{
		Texture t = GameObject.Find(row).GetComponent<Renderer>().material.mainTexture;
		// Gives "" while the row has no texture yet, so Until conditions can poll before a picture
		// loads.
		return t == null ? "" : Path.GetFileName(t.name);
	}

	static bool Registered(string id)
	{
		// The server answers the plain text "True" for a registered id.
		return Game.Post("Service", "CheckIfUserRegistered", "DeviceUniqueIdentifier", id) == "True";
	}

	static string[] Mails(string id)
	{
		var rows = Game.Ask("Service", "PullMail", "DeviceUniqueIdentifier", id, "GameId", "Connect4Friends");
		// The answer is one object with an AmountOfRows count plus one property per mail, each a
		// JSON string; only the mails are kept.
		return rows.EnumerateObject().Where(p => p.Name != "AmountOfRows").Select(p => p.Value.GetString()).ToArray();
	}

	[Fact]
	public void J3_FacebookLoginFillsProfileFriendsApp42UserServerAndLobby()
	{
		Game.Start();
		// Start comes first so the server address is set; deleting the user makes this login
		// register it again.
		Game.Post("Service", "DeleteUser", "Email", Email);
		var e = Login();
		Assert.Equal("Lea Tal", Game.Text("Gui_Lobby_UserNameTxt"));
		Assert.Equal("me.png", Texture("Gui_Lobby_Picture_Texture"));
		Assert.Equal(new[] { "Ben Ora", "Gil Noy" }, e.FBInstalledFriends.Select(f => f.UserName));
		Assert.Equal(new[] { "Ada Ron", "Eli Zur" }, e.FBInvitableFriends.Select(f => f.UserName));
		var a = new Answer();
		new UserService().GetUser(Me, a);
		Assert.IsType<User>(a.Got);
		Assert.True(Registered(Email));
		Assert.Equal(Game.VirtualBalance(Email) + "$", Game.Text("Txt_Gui_Lobby_MoneyBox"));
		Assert.True((bool)Game.Get(e, "inApp42Lobby"));
		Assert.NotEqual("FacebookUser14", e.getConstant().UserPWD);
		// The picture answer comes after the first check: the check repeats and the sign-up follows.
		Game.Post("Service", "DeleteUser", "Email", Email);
		// Forcing finishedMeGraph and rerunning the check shows the check keeps waiting: 1.5 s
		// later the user is still not registered, and only the picture callback lets sign-up
		// finish.
		Game.Set(e, "finishedMeGraph", true);
		e.StartCoroutine(e.CheckIfDownloadIsOver());
		Player.Run(1.5f);
		Assert.False(Registered(Email));
		e.OnPictureProfileGraphCallBack(SC_ForInALine_GameEngine.userInfo.pictureUrl);
		Game.Until(() => Registered(Email));
		// Again, with the App42 user left from before: it is found, not created.
		Login(() => new UserService().CreateUser(Me, "pwd", "x@app42.com", new Answer()));
		Assert.Equal("Lea Tal", Game.Text("Gui_Lobby_UserNameTxt"));
	}

	[Fact]
	public void J13_MessageCentrePlayRequestsDeleteSendDeclineAndAcceptIntoAPrivateRoom()
	{
		Game.Start();
		foreach (string id in new[] { Me, "7002" })
		{
			foreach (string m in Mails(id))
			{
				// Splitting a mail like {"Id":"12",...} on quotes gives "{", "Id", ":", "12", so
				// index 3 is the id when Id is the first property.
				Game.Post("Service", "DeleteMail", "DeviceUniqueIdentifier", id, "GameId", "Connect4Friends", "Id", m.Split('"')[3]);
			}
		}
		// A mail from someone who is no friend is not listed, and the rows after it keep their places.
		Game.Post("Service", "PushMail", "InviterId", "7999", "InvitedId", Me, "BetAmount", "9", "GameId", "Connect4Friends", "State", "VirtualCurrency");
		Game.Post("Service", "PushMail", "InviterId", "7003", "InvitedId", Me, "BetAmount", "3", "GameId", "Connect4Friends", "State", "VirtualCurrency");
		Game.Post("Service", "PushMail", "InviterId", "7002", "InvitedId", Me, "BetAmount", "5", "GameId", "Connect4Friends", "State", "VirtualCurrency");
		Friend ben = null;
		// Friend 7002 connects before login, so its row can show Online while 7003, never
		// connected, shows Offline.
		var e = Login(() => ben = new Friend("7002"));
		Game.Until(() => ben.Until(() => e.FBRequestsToPlay.Count == 2));
		Game.Tap("Btn_Buttons_Menu_Lobby_MessageCenter");
		Game.Until(() => ben.Until(() => (string)Game.Get(GameObject.Find("FB_List_Recieved/1/PlayerStatus").GetComponent<PackedSprite>(), "anim") == "Online"));
		Assert.Equal("Gil Noy", Game.Text("FB_List_Recieved/0/PlayerReqName"));
		Assert.Equal("Offline", Game.Get(GameObject.Find("FB_List_Recieved/0/PlayerStatus").GetComponent<PackedSprite>(), "anim"));
		// Delete Gil's request.
		Game.Tap("FB_List_Recieved/0/DeleteMail");
		Game.Tap("Tab_Buttons_DeleteMailConfirmation_Accept");
		// Three mails were pushed; deleting 7003's leaves 2, the unlisted 7999 mail included.
		Game.Until(() => Mails(Me).Length == 2);
		Assert.Equal("Ben Ora", Game.Text("FB_List_Recieved/0/PlayerReqName"));
		// Send Ben a play request.
		Game.Tap("Btn_Buttons_Facebook_PlayList");
		Game.Tap("FB_List_Play/0/PlayButton");
		Game.Tap("Btn_Buttons_Facebook_Play_Send");
		Assert.Equal(Constants.ErrorsMessages(Constants.MessageCode.SEND_MAIL_SUCCESS), Game.Text("ErrorMessage"));
		Game.Until(() => Mails("7002").Any(m => m.Contains("\"InviterId\":\"7001\"")));
		// Ben asks to play while Lea looks at the chip packs; Lea declines.
		Game.Tap("Btn_Buttons_Facebook_Back");
		Game.Tap("Btn_Buttons_Menu_Lobby_AddChips");
		// The chat arrives while the chip pack panel is open; the test then waits for the request
		// tab to show and that panel to hide.
		ben.C.sendPrivateChat(Me, "{\"Update\":\"AcceptPlayInvitation\",\"MoneyState\":\"VirtualCurrency\",\"senderFacebookId\":\"7002\",\"senderName\":\"Ben Ora\",\"PictureURL\":\"" + e.FBInstalledFriends[0].PictureURL + "\",\"BetAmount\":\"5\"}");
		Game.Until(() => ben.Until(() => Game.Shown("Tab_Buttons_GameRequest")));
		Assert.Equal("Ben Ora", Game.Text("Tab_Gui_GameRequest_UserName"));
		Game.Until(() => !Game.Shown("Tab_Buttons_Menu_InApp"));
		Game.Tap("Tab_Buttons_GameRequest_Decline");
		// The decline reaches 7002 as the plain chat text "Decline".
		Game.Until(() => ben.Until(() => ben.Chats.Contains("Decline")));
		// Lea accepts Ben's request from the message centre; Ben answers Accept: Lea opens a private room.
		Game.Tap("Btn_Buttons_Menu_Lobby_MessageCenter");
		Game.Tap("FB_List_Recieved/0/RecievedButton");
		Assert.Equal("5$", Game.Text("InvitationToPlayDetails_Amount"));
		Game.Tap("Btn_Buttons_Facebook_Recieved_Accept");
		Game.Until(() => ben.Until(() => ben.Chats.Any(c => c.Contains("AcceptPlayInvitation"))));
		ben.C.sendPrivateChat(Me, "Accept");
		// 7002's plain "Accept" reply makes this side host with a room id; the accepted mail is
		// then removed, leaving only the 7999 mail.
		Game.Until(() => ben.Until(() => e.getConstant().IsHost && !string.IsNullOrEmpty(e.getConstant().RoomID)));
		Game.Until(() => Mails(Me).Length == 1);
	}

	[Fact]
	public void J14_InviteFriendsAndSearchTheInviteListByTypedText()
	{
		var invited = new List<string>();
		// The static event outlives this test, so the handler is removed in finally.
		FacebookKit.FacebookInviteFriendsCallBack h = (error, result) => invited.Add(error ? "error" : result);
		FacebookKit.OnFriendsInviteCallBack += h;
		try
		{
			Login();
			Game.Tap("Btn_Buttons_Menu_Lobby_MessageCenter");
			Game.Tap("Btn_Buttons_Facebook_InviteList");
			Assert.Equal("Ada Ron", Game.Text("FB_List_Invite/0/InvitablePlayerName"));
			Game.Tap("FB_List_Invite/0/InviteButton");
			Game.Tap("Tab_Buttons_SearchFriend");
			// Type, like Tap, returns null on success; "zU" matches only inv-7005's name, so the
			// test needs matching in any letter case.
			Assert.Null(Player.Type("zU"));
			Game.Until(() => Game.Shown("FB_MatchedFriends_list/1"));
			Assert.False(Game.Shown("FB_List_Invite"));
			// The matched list keeps invite list positions: row 1 shows, row 0 stays hidden.
			Assert.False(Game.Shown("FB_MatchedFriends_list/0"));
			Assert.Equal("Eli Zur", Game.Text("FB_MatchedFriends_list/1/InvitablePlayerName"));
			Game.Tap("FB_MatchedFriends_list/1/InviteButton");
			Game.Until(() => invited.Count == 2);
			Assert.Contains("inv-7004", invited[0]);
			Assert.Contains("inv-7005", invited[1]);
			// A reply that is no JSON object, as after a failure, reports an error.
			Game.Call(typeof(FacebookKit), "InviteFriendsCallBack", new FBResult("", "Network error"));
			Assert.Equal("error", invited[2]);
		}
		finally
		{
			FacebookKit.OnFriendsInviteCallBack -= h;
		}
	}

	[Fact]
	public void J15_FacebookLogoutAsksForConfirmation()
	{
		Login();
		Game.Tap("Btn_Buttons_Menu_Lobby_MessageCenter");
		Game.Tap("Btn_Buttons_Facebook_LogOut");
		Assert.True(Game.Shown("Tab_Buttons_LogOutConfirmation"));
		Game.Tap("Tab_Buttons_LogOutConfirmation_Cancel");
		// Cancel closes the confirmation and keeps the session; only Accept logs out and returns
		// to the main menu.
		Assert.False(Game.Shown("Tab_Buttons_LogOutConfirmation"));
		Assert.True(FB.IsLoggedIn);
		Game.Tap("Btn_Buttons_Facebook_LogOut");
		Game.Tap("Tab_Buttons_LogOutConfirmation_Accept");
		Game.Until(() => Game.Shown("Btn_Buttons_Menu_MainMenu_FacebookLogin"));
		Assert.False(FB.IsLoggedIn);
		var a = new Answer();
		new UserService().GetUser(Me, a);
		Assert.IsNotType<User>(a.Got);
	}

	[Fact]
	public void J16_FriendRowsLoadTheirOwnPictures()
	{
		Game.Start();
		Game.Post("Service", "PushMail", "InviterId", "7003", "InvitedId", Me, "BetAmount", "3", "GameId", "Connect4Friends", "State", "VirtualCurrency");
		var e = Login();
		Game.Until(() => e.FBRequestsToPlay.Count > 0);
		Game.Tap("Btn_Buttons_Menu_Lobby_MessageCenter");
		// The request from 7003 shows f2.png; the play list then shows 7002's f1.png before 7003's
		// f2.png, and invites show i1.png before i2.png.
		Game.Until(() => Texture("FB_List_Recieved/0/PlayerReqProfilePic") == "f2.png");
		Game.Tap("Btn_Buttons_Facebook_PlayList");
		Game.Until(() => Texture("FB_List_Play/0/PlayerProfilePic") == "f1.png" && Texture("FB_List_Play/1/PlayerProfilePic") == "f2.png");
		Game.Tap("Btn_Buttons_Facebook_InviteList");
		Game.Until(() => Texture("FB_List_Invite/0/InviteablePlayerProfilePic") == "i1.png" && Texture("FB_List_Invite/1/InviteablePlayerProfilePic") == "i2.png");
		Assert.Equal("f1.png", Path.GetFileName(e.FBInstalledFriends[0].Picture.name));
	}

	[Fact]
	public void J17_PushMessagesReachTheNotificationKit()
	{
		Game.Start();
		var got = new List<Dictionary<string, object>>();
		SC_NotificationKit.MessageReceived h = got.Add;
		SC_NotificationKit.OnMessageReceived += h;
		try
		{
			var message = new Dictionary<string, object> { { "message", "Ben wants to play" } };
			GCMReceiver.Deliver(message);
			// Single checks exactly one delivery, and Same checks that the dictionary instance
			// itself was passed on.
			Assert.Same(message, Assert.Single(got));
		}
		finally
		{
			SC_NotificationKit.OnMessageReceived -= h;
		}
	}

	[Fact]
	public void BinarySearchInListFindsFirstMiddleLastAndMisses()
	{
		// Ids are ascending, as the search needs; misses below the first, between entries, above
		// the last and on an empty list all give -1.
		var list = new[] { "100", "205", "310", "499" }.Select(id => new FacebookFriendInfo(id, id, "", true)).ToList();
		Assert.Equal(0, FacebookFriendInfo.BinarySearchInList(list, "100"));
		Assert.Equal(1, FacebookFriendInfo.BinarySearchInList(list, "205"));
		Assert.Equal(3, FacebookFriendInfo.BinarySearchInList(list, "499"));
		Assert.Equal(-1, FacebookFriendInfo.BinarySearchInList(list, "300"));
		Assert.Equal(-1, FacebookFriendInfo.BinarySearchInList(list, "099"));
		Assert.Equal(-1, FacebookFriendInfo.BinarySearchInList(list, "500"));
		Assert.Equal(-1, FacebookFriendInfo.BinarySearchInList(list.Take(0).ToList(), "100"));
		// Equals matches the same id only.
		Assert.True(list[1].Equals("205") && list[1].Equals(new FacebookFriendInfo("205", "", "", false)));
		Assert.False(list[1].Equals("100") || list[1].Equals(list[0]) || list[1].Equals("310"));
	}
}
