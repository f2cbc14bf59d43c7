/*
 * Handles the multiplayer client's callbacks for a two-player turn-based coin-drop game and drives
 * matchmaking, the start handshake, rematches and move replay from them. A random search runs
 * OnGetMatchedRoomsDone, then OnGetLiveRoomInfo, then OnJoinToRoom, then onSubscribeToRoom. The
 * joining side sends its profile, and the owner's OnUserJoinRoom starts a string-based handshake
 * that OnPrivateUpdateReceived answers until startGame is called. Most callbacks share
 * Attempts_Counter for retries: any success resets it, and a failure resends LastMessage or
 * repeats the request until three retries are used. So LastMessage must hold the text of the
 * latest send before a failure callback arrives.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MiniJSON;
using CoinColor = DefinedVars.CoinColor;

public partial class SC_ForInALine_GameEngine : MonoBehaviour
{
	// Callback Functions Start Start Start Start Start Start Start Start
	// Callback Functions Start Start Start Start Start Start Start Start
	// Callback Functions Start Start Start Start Start Start Start Start
	// Callback Functions Start Start Start Start Start Start Start Start
	// Callback Functions Start Start Start Start Start Start Start Start
	// Callback Functions Start Start Start Start Start Start Start Start
	// Callback Functions Start Start Start Start Start Start Start Start
	// Callback Functions Start Start Start Start Start Start Start Start

	public void onSubscribeToRoom(
		com.shephertz.app42.gaming.multiplayer.client.events.RoomEvent eventObj)
	{

		// A result of 0 means success; any other value re-registers to the same room while retries
		// remain.
		if (eventObj.getResult() == 0)
		{
			Debug.Log("getConstant().IsHost : " + getConstant().IsHost + " UserWasInvited: " + UserWasInvited + " MoneyState" + MoneyState);
			Debug.Log("onSubscribeRoomDone : " + eventObj.getResult());
			Attempts_Counter = 0;
			// The side that joined an existing room plays red and introduces itself to the room
			// owner stored in App42opponent.
			if (!getConstant().IsHost)
			{

				currentCoinColor = CoinColor.RedCoin;
				if (!UserWasInvited)
				{
					if (userType == Constants.UserType.Facebook)
					{
						if (MoneyState == Constants.moneyState.RealCurrency)
						{
							// In real-money games the login email rides along in the same profile
							// dictionary, and the receiver reads it back under the "LoginEmail"
							// key.
							fabebookPicURL.Add("LoginEmail",realMoney_UserDetails["Email"]);
						}

						LastMessage = Json.Serialize(fabebookPicURL);
						sc_AppWarpKit.SendPrivateChat(getConstant().App42opponent, LastMessage);
						Debug.Log("OnJoinToRoom Json sent by " + userInfo.firstName);
					}
					else if (MoneyState == Constants.moneyState.RealCurrency)
					{
						// Without a Facebook profile the email goes as a JSON private update with
						// a "Message" key. In real-money mode OnPrivateUpdateReceived unwraps that
						// key and routes the value to its "RealMoney_EmailLogin" case.
						Dictionary<string, object> Emaillogin = new Dictionary<string, object>();
						Emaillogin.Add("Message","RealMoney_EmailLogin");
						Emaillogin.Add("EmailLogin", realMoney_UserDetails["Email"]);
						LastMessage = Json.Serialize(Emaillogin);
						sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));
					}

				}

			}

			else if (getConstant().IsHost && !UserWasInvited && MoneyState != Constants.moneyState.RealCurrency)
			{

				// The owner of a random, non-real-money room records when it started waiting and
				// raises startBot; OnUserJoinRoom clears the flag when a human arrives.
				WaitForbot = Time.time;
				startBot = true;

			}

			else if (UserWasInvited)
			{
				// Invited players pass the room ID as a plain private chat. In the Waiting state a
				// non-host receiver treats any text other than Accept or Decline as that ID and
				// joins it.
				LastMessage = getConstant().RoomID;
				sc_AppWarpKit.SendPrivateChat(getConstant().App42opponent, LastMessage);
			}


		}
		else
		{
			// Post-increment compares the old value, so counts 0, 1 and 2 retry and the fourth
			// failure in a row gives up.
			if (Attempts_Counter++ < 3)
			{

				sc_AppWarpKit.RegisterToRoom(getConstant().RoomID);

			}
			else
			{
				// Giving up shows the error, leaves the room and ends the game; the same fallback
				// recurs in the other retrying callbacks.
				ErrorMessage = Constants.MessageCode.SubscribeRoomFailed;
				StartCoroutine(ShowMsgBox(ErrorMessage));
				sc_AppWarpKit.LeaveFromRoom(getConstant().RoomID);
				EndGame();
			}
		}
	}

	public void onUnSubscribeToRoom(
		com.shephertz.app42.gaming.multiplayer.client.events.RoomEvent eventObj)
	{

		// Unsubscribing has no retry; the outcome is only logged.
		if (eventObj.getResult() == 0)
		{
			Debug.Log("onUnSubscribeRoomDone success");
		}
		else
		{
			Debug.Log("onUnSubscribeRoomDone failed");
		}
	}

	public void OnJoinToRoom(com.shephertz.app42.gaming.multiplayer.client.events.RoomEvent eventObj)
	{

		// Joining must come before subscribing: RegisterToRoom is only sent after a successful
		// join, and its reply arrives in onSubscribeToRoom.
		if (eventObj.getResult() == 0)
		{
			Attempts_Counter = 0;
			inApp42Lobby = false;
			sc_AppWarpKit.RegisterToRoom(getConstant().RoomID);
			Debug.Log("onJoinRoomDone success: " + eventObj.getResult() + " " + eventObj.getData().getId());
			// Keeping the room name lets later code refer to the room joined here.
			getConstant().CurrentRoomName = eventObj.getData().getName();
		}
		else
		{
			if (Attempts_Counter++ < 3)
			{

				// The retry rejoins the room named in the failed event rather than
				// getConstant().RoomID.
				sc_AppWarpKit.JoinToRoom(eventObj.getData().getId());

			}
			else
			{
				Debug.Log("onJoinRoomDone Failed: " + eventObj.getResult());
				// After three failed retries the timestamp and lookForRoomAgain flag set up a
				// fresh search instead of ending the game.
				LookingforRoomTime = Time.time;
				lookForRoomAgain = true;
			}
		}

	}

	public void OnLeaveFromRoom(
		com.shephertz.app42.gaming.multiplayer.client.events.RoomEvent eventObj)
	{

		if (eventObj.getResult() == 0)
		{
			Debug.Log("user has left the room");
		}
		else
		{
			// If leaving fails, the player is still sent back to the lobby.
			GoToLobby();
		}
	}

	public void OnGetLiveRoomInfo(
		com.shephertz.app42.gaming.multiplayer.client.events.LiveRoomInfoEvent eventObj)
	{

		if (eventObj.getResult() == 0)
		{
			Attempts_Counter = 0;

			Debug.Log("onGetLiveRoomInfoDone : " + eventObj.getResult());
			string[] joinedUsers = eventObj.getJoinedUsers();

			// The "RoomBet" property is read straight from the event, so a room without it throws
			// here.
			Debug.Log("RoomBet" + eventObj.getProperties()["RoomBet"].ToString() + "Total Money" + getConstant().getTotalVirtualMoney);


			// Rooms with no users, or owned by this user, are deleted before the next candidate is
			// checked. Rooms whose user count is not exactly one are skipped. Only a room holding
			// one other player is joined.
			if (joinedUsers == null || eventObj.getData().getRoomOwner().Equals(getConstant().UserName))
			{
				sc_AppWarpKit.DeleteRoom(eventObj.getData().getId());
				CheckRooms();
			}
			else if (joinedUsers.Length != 1)
			{

				CheckRooms();
			}
			else
			{
				Debug.Log("Number of people in room : " + joinedUsers.Length);
				lookForRoomAgain = false;
				// Joining someone else's room makes this side the guest; the room owner becomes
				// both the messaging target and the displayed opponent.
				getConstant().IsHost = false;
				getConstant().App42opponent = eventObj.getData().getRoomOwner();
				getConstant().Opponent = eventObj.getData().getRoomOwner();
				getConstant().RoomID = eventObj.getData().getId();
				currentCoinColor = CoinColor.RedCoin;
				sc_AppWarpKit.JoinToRoom(getConstant().RoomID);
			}
		}
		else
		{
			if (Attempts_Counter++ < 3)
			{

				// The retry asks again for the room in the failed event.
				sc_AppWarpKit.GetLiveRoomInfo(eventObj.getData().getId());

			}
			else
			{
				ErrorMessage = Constants.MessageCode.SubscribeRoomFailed;
				StartCoroutine(ShowMsgBox(ErrorMessage));
				sc_AppWarpKit.LeaveFromRoom(getConstant().RoomID);
				EndGame();
			}
		}
	}

	/// <summary>
	/// A failed private update resends LastMessage to App42opponent, so LastMessage must still hold
	/// what was just sent.
	/// </summary>
	public void OnSendPrivateUpdate(byte result)
	{
		if (result == 0)
		{
			Attempts_Counter = 0;
			Debug.Log("PrivateUpdateSend : " + com.shephertz.app42.gaming.multiplayer.client.command.WarpResponseResultCode.SUCCESS);
		}
		else
		{
			if (Attempts_Counter++ < 3)
			{
				sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));
			}
			else
			{
				ErrorMessage = Constants.MessageCode.SubscribeRoomFailed;
				StartCoroutine(ShowMsgBox(ErrorMessage));
				sc_AppWarpKit.LeaveFromRoom(getConstant().RoomID);
				EndGame();
			}
		}
	}

	/// <summary>
	/// Failures here are only logged and never retried.
	/// </summary>
	public void OnSendUpdate(byte result)
	{

		if (result == 0)
		{
			Debug.Log("onSendUpdateDone : " + com.shephertz.app42.gaming.multiplayer.client.command.WarpResponseResultCode.SUCCESS);

		}
		else
		{
			Debug.Log(result.GetTypeCode());
		}
	}

	/// <summary>
	/// A failed public chat is silently dropped.
	/// </summary>
	public void OnSendChat(byte result)
	{
		if (result == 0)
		{
			Debug.Log("onSendChatDone : " + com.shephertz.app42.gaming.multiplayer.client.command.WarpResponseResultCode.SUCCESS);
		}
		else
		{

		}
	}

	/// <summary>
	/// Every retry goes to App42opponent with LastMessage, whatever recipient the first send used.
	/// </summary>
	public void OnSendPrivateChat(byte result)
	{
		if (result == 0)
		{
			Attempts_Counter = 0;
			Debug.Log("OnSendPrivateChat Success " + result.ToString());
		}
		else
		{
			if (Attempts_Counter++ < 3)
			{
				sc_AppWarpKit.SendPrivateChat(getConstant().App42opponent, LastMessage);
			}
			else
			{
				ErrorMessage = Constants.MessageCode.SubscribeRoomFailed;
				StartCoroutine(ShowMsgBox(ErrorMessage));
				sc_AppWarpKit.LeaveFromRoom(getConstant().RoomID);
				EndGame();
			}
		}
	}

	/// <summary>
	/// Move sends retry up to three times, but unlike the other senders they have no give-up branch
	/// once the retries are used.
	/// </summary>
	public void OnSendMove(byte result)
	{
		if (result == 0)
		{
			Attempts_Counter = 0;
			Debug.Log("OnSendMove Success " + result.ToString());
		}
		else
		{
			if (Attempts_Counter++ < 3)
			{
				sc_AppWarpKit.sendMove(LastMessage);
			}
		}
	}

	/// <summary>
	/// Hiding the title on start undoes the title shown when an opponent's profile arrived in
	/// OnPrivateChatReceived.
	/// </summary>
	public void OnStartGameDone(byte result)
	{

		if (result == 0)
		{
			sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(false);
			Debug.Log("onStartGameDone : success");
			Debug.Log("Game started");
		}
		else
		{
			Debug.Log("Could not start game");
		}
	}

	public void OnStopGameDone(byte result)
	{

		if (result == 0)
		{
			Debug.Log("onStopGameDone " + com.shephertz.app42.gaming.multiplayer.client.command.WarpResponseResultCode.SUCCESS);
		}
		else
		{
			Debug.Log("Could not stop Game");
		}
	}

	/// <summary>
	/// Room IDs are collected in server order. RoomsCounter is reset before CheckRooms, so the walk
	/// over RoomsFound begins fresh for every search.
	/// </summary>
	public void OnGetMatchedRoomsDone(
		com.shephertz.app42.gaming.multiplayer.client.events.MatchedRoomsEvent eventObj)
	{
		if (eventObj.getResult() == 0)
		{
			Debug.Log("GetMatchedRooms event received with success status  " +
				eventObj.getResult());

			List<String> roomIDs = new List<String>();
			foreach (com.shephertz.app42.gaming.multiplayer.client.events.RoomData roomData in
				eventObj.getRoomsData())
			{
				Debug.Log("Room ID:" + roomData.getId());
				roomIDs.Add(roomData.getId());
			}
			RoomsFound = roomIDs;
			RoomsCounter = 0;
			Debug.Log("RoomsFound: " + roomIDs.Count);
			CheckRooms();

		}
		else
		{
			// A failed search schedules another search instead of showing an error.
			Debug.Log("Could not find a room " + eventObj.getResult());
			LookingforRoomTime = Time.time;
			lookForRoomAgain = true;
		}
	}


	public void OnRoomCreated(
		com.shephertz.app42.gaming.multiplayer.client.events.RoomData eventObj)
	{
		Debug.Log("onRoomCreated");
		Debug.Log("Room Creator: " + eventObj.getName() + " Room Owner: " +
			eventObj.getRoomOwner() + " Room ID: " + eventObj.getId());

	}

	/// <summary>
	/// Bot games ignore leave events. A departure during play by anyone but this user awards the
	/// win. A departure before the start ends the game, and the owner also deletes the room.
	/// </summary>
	public void OnUserLeftRoom(
		com.shephertz.app42.gaming.multiplayer.client.events.RoomData eventObj, string nameOfUser)
	{

		if (!getConstant().PlayingWithBot)
		{
			if (!nameOfUser.Equals(getConstant().UserName) && isGameStarted)
			{
				StartCoroutine(ShowWinMsg());
			}
			if (!isGameStarted)
			{
				if (getConstant().IsHost)
				{
					sc_AppWarpKit.DeleteRoom(eventObj.getId());
				}
				EndGame();
			}

		}

	}

	/// <summary>
	/// Shows the opponent-left message, waits two seconds, shows the win buttons and sound, then
	/// waits two more seconds before crediting TotalPotForRoom and ending, about four seconds in
	/// all.
	/// </summary>
	private IEnumerator ShowWinMsg()
	{
		CurrentStateMachine = stateMachine.OnGame;
		ErrorMessage = Constants.MessageCode.Opponent_Left_Message;
		StartCoroutine(ShowMsgBox(ErrorMessage));
		yield return new WaitForSeconds(2);
		sc_GuiManager.unityObjects["Tab_Buttons_Game_Win"].SetActive(true);
		PlaySound("Win");
		yield return new WaitForSeconds(2);
		UpdateUserCurrency(TotalPotForRoom, SC_DataBaseKit.CurrencyAction.Addition);
		EndGame();
	}

	/// <summary>
	/// Real-money path: the argument is JSON holding "GameInstanceId". Once stored, it goes to the
	/// opponent inside a JSON "Are You Ready" message with a "GameID" field, which the receiver
	/// copies into its own GameID.
	/// </summary>
	public void onCurrentGameInstanceId(string _CurrentGameInstanceId)
	{
		if (!string.IsNullOrEmpty(_CurrentGameInstanceId))
		{
			Debug.Log("onCurrentGameInstanceId : " + _CurrentGameInstanceId);
			Dictionary<string, object> GameInstanceId = Json.Deserialize(_CurrentGameInstanceId)
				as Dictionary<string, object>;
			getConstant().GameID = GameInstanceId["GameInstanceId"].ToString();
			Dictionary<string, object> readyMessages = new Dictionary<string, object>();
			readyMessages.Add("Message", "Are You Ready");
			readyMessages.Add("GameID", getConstant().GameID);
			LastMessage = Json.Serialize(readyMessages);
			sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));


		}
		else
		{

			// With no game id the opponent is told "End Game", which makes its
			// OnPrivateUpdateReceived leave the room, and this side ends too.
			ErrorMessage = Constants.MessageCode.GameIDfailed;
			StartCoroutine(ShowMsgBox(ErrorMessage));
			LastMessage = "End Game";
			sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));
			EndGame();
		}
	}

	public void OnUserJoinRoom(
		com.shephertz.app42.gaming.multiplayer.client.events.RoomData eventObj, string userName)
	{

		// Events for rooms other than the current RoomID are ignored.
		if (getConstant().RoomID.Equals(eventObj.getId()))
		{
			Debug.Log("onUserJoinedRoom success " + eventObj.getRoomOwner() +
				" User connected" + userName);
			getConstant().App42opponent = userName;
			// A human joining cancels the pending bot start and marks the match as not a bot game.
			startBot = false;
			getConstant().PlayingWithBot = false;

			// Only the other player's arrival triggers sending the profile, and only for random
			// Facebook matches; invited games exchange identities through the invitation instead.
			if (!getConstant().UserName.Equals(userName) && userType == Constants.UserType.Facebook && !UserWasInvited)
			{

				if (MoneyState == Constants.moneyState.RealCurrency)
				{
					fabebookPicURL.Add("LoginEmail",realMoney_UserDetails["Email"]);
				}
				Debug.Log("OnUserJoinRoom Json sent by " + userInfo.firstName);
				LastMessage = Json.Serialize(fabebookPicURL); // fabebookPicURL what i sent
																	   // earlier.
				sc_AppWarpKit.SendPrivateChat(getConstant().App42opponent, LastMessage);
			}

			FirstOnGameStarted();

			// Non-real-money games start the handshake with the plain string. Real-money games
			// first request a game id, and onCurrentGameInstanceId then builds the ready message
			// with its GameID.
			if (MoneyState != Constants.moneyState.RealCurrency)
			{
				LastMessage = "Are You Ready";
				sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));
			}
			else
			{
				sc_DataBaseKit.GetGameId();
			}
		}
	}

	/// <summary>
	/// Chat payloads are JSON with "Sender" and "Message" keys; the chat sound plays only for
	/// messages from other users.
	/// </summary>
	public void OnChatReceived(com.shephertz.app42.gaming.multiplayer.client.events.ChatEvent eventObj)
	{
		Debug.Log(eventObj.getMessage());
		if (!string.IsNullOrEmpty(eventObj.getMessage()))
		{
			Dictionary<string, object> ChatMessage = Json.Deserialize(eventObj.getMessage()) as
				Dictionary<string, object>;
			foreach (string key in ChatMessage.Keys)
			{
				Debug.Log(key + " " + ChatMessage[key]);

			}
			if (!eventObj.getSender().Equals(getConstant().UserName))

			{ PlaySound("Chat"); }
			UpdateChat((string)ChatMessage["Sender"] + ": " +
				(string)ChatMessage["Message"]);
		}
	}

	public void OnUpdatePeersReceived(
		com.shephertz.app42.gaming.multiplayer.client.events.UpdateEvent eventObj)
	{

	}

	/// <summary>
	/// Messages are bare strings, except in real-money mode where JSON payloads carry the command
	/// under "Message". Text that does not parse as a JSON object is used as is. Example handshake:
	/// the owner sends "Are You Ready", the guest answers "User is Ready To Play", and the owner
	/// then calls startGame.
	/// </summary>
	public void OnPrivateUpdateReceived(string sender, byte[] update, bool fromUdp)
	{
		string MessageReceived = Constants.GetString(update);
		string temp = MessageReceived;
		Debug.Log("message" + MessageReceived + " temp" + temp);
		Dictionary<string,object> privateMessage = new Dictionary<string, object>();
		if (MoneyState == Constants.moneyState.RealCurrency)
		{
			if ((privateMessage = Json.Deserialize(temp) as Dictionary<string,object>) != null){
				MessageReceived = privateMessage["Message"].ToString();
			}
		}
		Debug.Log("Im here OnPrivateUpdateReceived: " + MessageReceived);
		switch (MessageReceived)
		{
		case "Are You Ready":

			// GameID is only present in the real-money JSON form of the message built in
			// onCurrentGameInstanceId.
			if (MoneyState == Constants.moneyState.RealCurrency) getConstant().GameID = privateMessage["GameID"].ToString();
			LastMessage = "User is Ready To Play";
			sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));
			inJoinGameMenu = false;
			inGame = true;
			CurrentStateMachine = stateMachine.OnGame;

			break;

		case "User is Ready To Play":
			// A late ready reply is ignored once the end-game menu is showing.
			if (!onEndGameMenu)
			{
				sc_GuiManager.unityObjects["Txt_Gui_ChatText"].GetComponent<SpriteText>().Text = string.Empty;
				RandomOpponentPressed = false;
				CurrentStateMachine = stateMachine.OnGame;
				sc_AppWarpKit.startGame();
			}
			break;

		case "Rematch":

			// A rematch request that crosses a pending double-the-bet request is refused with
			// "Rematch Canceled". If no request of ours is pending, the rematch prompt opens with
			// the current bet.
			if (waitingforDoubleThebetRequest)
			{

				LastMessage = "Rematch Canceled";
				sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));

			}
			else if (!waitingforRematchRequest)
			{
				sc_GuiManager.unityObjects["Tab_Buttons_Rematch"].SetActive(true);
				sc_GuiManager.unityObjects["Tab_Gui_Rematch"].SetActive(true);
				sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Back"].SetActive(true);
				sc_GuiManager.unityObjects["Tab_Buttons_Game"].SetActive(false);
				sc_GuiManager.unityObjects["Tab_Buttons_EndGame"].SetActive(false);
				sc_GuiManager.unityObjects["Tab_Gui_EndGame"].SetActive(false);
				sc_GuiManager.unityObjects["Txt_Gui_Rematch_MoneyBarBG"].GetComponent<SpriteText>().Text
					= getConstant().CurrentRoomBet + "$";
				sc_GuiManager.unityObjects["Txt_Gui_Rematch_Name"].GetComponent<SpriteText>().Text =
					getConstant().Opponent;
				if (getConstant().IsHost)
				{
					sc_GuiManager.unityObjects["Txt_Gui_Rematch_Name"].GetComponent<SpriteText>().Color = Color.red;
				}
				else
				{
					sc_GuiManager.unityObjects["Txt_Gui_Rematch_Name"].GetComponent<SpriteText>().Color = Color.yellow;
				}
			}
			else if (getConstant().IsHost)
			{
				Btn_Buttons_Rematch_AcceptLogic();

			}
			break;

		case "DoubleTheBet":
			// Mirrors the "Rematch" case. A crossing plain rematch request is cancelled, and the
			// prompt shows TotalPotForRoom as the stake, with IsDoubleAmount set so acceptance
			// doubles the bet.
			if (waitingforRematchRequest)
			{

				LastMessage = "Rematch Canceled";
				sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));

			}
			else if (!waitingforDoubleThebetRequest)
			{
				IsDoubleAmount = true;
				sc_GuiManager.unityObjects["Tab_Buttons_Rematch"].SetActive(true);
				sc_GuiManager.unityObjects["Tab_Gui_Rematch"].SetActive(true);
				sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Back"].SetActive(true);
				sc_GuiManager.unityObjects["Tab_Buttons_Game"].SetActive(false);
				sc_GuiManager.unityObjects["Tab_Buttons_EndGame"].SetActive(false);
				sc_GuiManager.unityObjects["Tab_Gui_EndGame"].SetActive(false);
				sc_GuiManager.unityObjects["Txt_Gui_Rematch_MoneyBarBG"].GetComponent<SpriteText>().Text
					= TotalPotForRoom + "$";
				sc_GuiManager.unityObjects["Txt_Gui_Rematch_Name"].GetComponent<SpriteText>().text =
					getConstant().Opponent;
				if (getConstant().IsHost)
				{
					sc_GuiManager.unityObjects["Txt_Gui_Rematch_Name"].GetComponent<SpriteText>().Color = Color.red;
				}
				else
				{
					sc_GuiManager.unityObjects["Txt_Gui_Rematch_Name"].GetComponent<SpriteText>().Color = Color.yellow;
				}
			}

			else if (getConstant().IsHost)
			{
				Btn_Buttons_Rematch_AcceptLogic();
			}
			break;
		case "Rematch Accepted":
			// isRematch admits the first acceptance only; a repeat is answered with "Rematch
			// Canceled".
			if (!isRematch)
			{
				if (IsDoubleAmount)
				{
					// A doubled rematch raises the stored bet, for example from 50 to 100, before
					// the new game's handshake begins.
					getConstant().CurrentRoomBet *= 2;
				}
				isRematch = true;
				CurrentStateMachine = stateMachine.OnGame;
				onEndGameMenu = false;
				Debug.Log("isHost: " + getConstant().IsHost + " user respond: " + MessageReceived);
				inGame = true;
				if (MoneyState != Constants.moneyState.RealCurrency)
				{
					LastMessage = "Are You Ready";
					sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));
				}
				else
				{
					sc_DataBaseKit.GetGameId();
				}

			}
			else
			{
				LastMessage = "Rematch Canceled";
				sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));
			}
			break;
		case "Rematch Canceled":
			// The doubling is undone only when the bet equals the pot. With a bet of 100 and
			// TotalPotForRoom 100 it goes back to 50; otherwise the bet stays as it is.
			if (IsDoubleAmount)
			{
				IsDoubleAmount = false;
				if (getConstant().CurrentRoomBet == TotalPotForRoom)
				{

					getConstant().CurrentRoomBet /= 2;
				}

			}

			// All rematch flags are cleared and the end-game menu is restored, whichever side
			// cancelled.
			isRematch = false;
			waitingforRematchRequest = false;
			waitingforDoubleThebetRequest = false;
			onEndGameMenu = true;
			CurrentStateMachine = stateMachine.EndGameMenu;
			sc_GuiManager.unityObjects["Tab_Buttons_Rematch"].SetActive(false);
			sc_GuiManager.unityObjects["Tab_Gui_Rematch"].SetActive(false);
			sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Back"].SetActive(false);
			sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
			sc_GuiManager.unityObjects["Tab_Buttons_EndGame"].SetActive(true);
			sc_GuiManager.unityObjects["Tab_Gui_EndGame"].SetActive(true);
			break;
		case "End Game":
			sc_AppWarpKit.LeaveFromRoom(getConstant().RoomID);
			break;
		// The values are inverted on purpose in the code as it stands: "True" clears IsClientFirst
		// and "False" sets it.
		case "True":
			getConstant().IsClientFirst = false;
			break;
		case "False":
			getConstant().IsClientFirst = true;
			break;
		case "RealMoney_EmailLogin":
			getConstant().OpponentEmail = privateMessage["EmailLogin"].ToString();
			break;
		default:
			break;
		}
	}

	public void OnPrivateChatReceived(string sender, string message)
	{

		// During a random match, a chat from the other player is its JSON profile. It names the
		// app user, display name, picture URL and, in real-money games, the login email.
		if (RandomOpponentPressed && !sender.Equals(getConstant().UserName) && !UserWasInvited)
		{
			sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(true);
			Dictionary<string, object> messageDictionary = Json.Deserialize(message)
				as Dictionary<string, object>;
			Debug.Log("app42user: " + getConstant().UserName);
			Debug.Log("sender app42 user: " + (string)messageDictionary["app42User"]);
			Debug.Log("sender FB Name: " + (string)messageDictionary["UserName"]);
			GotURLFromOpoonent = true;
			getConstant().App42opponent = (string)messageDictionary["app42User"];
			getConstant().Opponent = (string)messageDictionary["UserName"];
			if (MoneyState == Constants.moneyState.RealCurrency)
			{
				getConstant().OpponentEmail = (string)messageDictionary["LoginEmail"];
				Debug.Log("RealMoney Email is " + (string)messageDictionary["LoginEmail"]);
			}
			StartCoroutine(DownloadPicture((string)messageDictionary["UserProfilePic"]));

			Debug.Log("Username: " + getConstant().Opponent + " URL of Pic: " +
				(string)messageDictionary["UserProfilePic"]);

		}
		else
		{
			// In lobby-like states a private chat is a game invitation, held as JSON with sender
			// name, picture, bet and money state.
			if (CurrentStateMachine == stateMachine.Lobby ||
				CurrentStateMachine == stateMachine.JoinGame ||
				CurrentStateMachine == stateMachine.Money ||
				CurrentStateMachine == stateMachine.Facebook)
			{
				if (CurrentStateMachine != stateMachine.GameRequest)
				{
					RequestForGame = true;
					Dictionary<string, object> PlayRequest = Json.Deserialize(message)
						as Dictionary<string, object>;

					// An invitation is only taken up if its money state matches this player's;
					// otherwise "Decline" is sent straight back to the sender.
					if (PlayRequest["MoneyState"].Equals(MoneyState.ToString()))
					{
						Debug.Log("OnPrivateChatReceived getConstant().Opponent = " +
							PlayRequest["senderName"].ToString() + " getConstant().App42opponent = " +
							sender);
						GotURLFromOpoonent = true;
						StartCoroutine(DownloadPicture(PlayRequest["PictureURL"].ToString()));
						getConstant().App42opponent = sender;
						getConstant().Opponent = PlayRequest["senderName"].ToString();
						// The bet arrives as text and is parsed as a float, then truncated, so
						// "25.7" becomes 25.
						getConstant().CurrentRoomBet = (int)(float.Parse(PlayRequest["BetAmount"].ToString()));
					}
					else
					{
						LastMessage = "Decline";
						Debug.Log("onprivatehcat Decline");
						sc_AppWarpKit.SendPrivateChat(sender, LastMessage);
					}
				}
			}
			else if (CurrentStateMachine == stateMachine.Waiting)
			{
				// While waiting, the inviter handles the answer. "Accept" creates a turn-based
				// room named with the current time and owned by this user. "Decline" returns to
				// the lobby. Any other text reaching a non-host is the room ID sent from
				// onSubscribeToRoom.
				if (message.Equals("Accept"))
				{
					UserWasInvited = true;
					Input_PlayRequests_DeleteMailLogic(ChoosenFriend);
					setRoomPropertyByBet(getConstant().CurrentRoomBet, true);
					sc_AppWarpKit.CreateTurnBaseRoom("Game " + DateTime.Now,
						getConstant().UserName, 2, roomProperties, 60);
				}
				else if (message.Equals("Decline"))
				{
					GoToLobby();
				}
				else if (!getConstant().IsHost)
				{
					getConstant().RoomID = message;
					setRoomPropertyByBet(getConstant().CurrentRoomBet, true);
					sc_AppWarpKit.JoinToRoom(getConstant().RoomID);

				}
			}
		}


	}

	public void OnMoveCompleted(com.shephertz.app42.gaming.multiplayer.client.events.MoveEvent move)
	{
		// Only non-empty moves from the other player are replayed; this client's own moves are
		// skipped.
		if (!string.IsNullOrEmpty(move.getMoveData()) && !move.getSender().Equals(getConstant().UserName))
		{
			Debug.Log("sender: " + move.getSender() + "current player : " + getConstant().UserName);
			if (move.getMoveData() != "You Start" && move.getMoveData() != "Time Passed")
			{
				// Move data other than the two control strings is a column index; text that is not
				// an integer makes int.Parse throw.
				int COLselected = int.Parse(move.getMoveData());
				// The opponent's coin is dropped between two turn changes, and the second change
				// runs only if that drop did not end the game.
				ChangeTurn(true, false, true, true);
				Btn_ColDropCoin(COLselected);
				if (!GameOver)
				{
					ChangeTurn(true, true, true, false);
				}

			}
			else if (move.getMoveData().Equals("You Start"))
			{
				ChangeTurn(false, true, true, false);
			}
		}

	}

	public void OnGetMoveHistoryDone(byte result,
		com.shephertz.app42.gaming.multiplayer.client.events.MoveEvent[] history)
	{
		if (result == 0)
		{
			Attempts_Counter = 0;
			// The last move's next turn tells whose turn it is. An empty history gives an empty
			// string, and this side's turn is not taken.
			string nextTurn = history.Length > 0 ? history[history.Length - 1].getNextTurn() : string.Empty;

			if (nextTurn.Equals(getConstant().UserName))
			{ ChangeTurn(false, true, true, false); }
		}
		else
		{
			if (Attempts_Counter++ < 3)
			{
				sc_AppWarpKit.GetMovesHistory();
			}
			else
			{
				// Unlike the other give-up paths, this one leaves the room without calling
				// EndGame.
				ErrorMessage = Constants.MessageCode.SubscribeRoomFailed;
				StartCoroutine(ShowMsgBox(ErrorMessage));
				sc_AppWarpKit.LeaveFromRoom(getConstant().RoomID);
			}
		}
	}


	//Application State Code

	public void OnGameStarted(string sender, string roomId, string nextTurn)
	{
		// The start work runs as a coroutine so it can span frames; this callback returns at once.
		StartCoroutine(onGameStartedEnumerator(sender, roomId, nextTurn));
	}
}
