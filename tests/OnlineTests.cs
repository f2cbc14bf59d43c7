/*
 * Play the engine against a live second AppWarp client and check App42 users, the lobby and the
 * database kit. Opponent plays the other side of each game and is pumped inside its own Until;
 * Answer captures whatever a callback hands back so App42 and lobby calls can be read right after
 * they return; Logged swaps Console.Error to collect what the engine logs. Static event handlers
 * and the error writer are restored in finally blocks, since they outlive a test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using UnityEngine;
using Xunit;

public class OnlineTests
{
	static SC_ForInALine_GameEngine E { get { return Game.Engine; } }

	[Fact]
	public void J6_RandomOpponentOnlineHandshakesRelaysMovesAndPaysThePot()
	{
		Opponent.GuestToJoinGame();
		string me = SystemInfo.deviceUniqueIdentifier;
		int before = Game.VirtualBalance(me);
		Game.Tap("Btn_Buttons_Menu_JoinGame_RandomOpponent");
		// Three searches find nothing; the third retry creates the room and the engine waits in it.
		Game.Until(() => (bool)Game.Get(E, "startBot"), 20f);
		Assert.True(Game.Constants.IsHost);
		int bet = Game.Constants.CurrentRoomBet;
		Opponent o = new Opponent();
		// The rival finds the room by its RoomBet property and sits in the first match.
		o.C.GetRoomWithProperties(new Dictionary<string, object> { { "RoomBet", bet } });
		o.Until(() => (bool)Game.Get(E, "isGameStarted"));
		// The host has said who starts ("True" or "False") and asked whether the rival is ready.
		Assert.Contains(o.Updates, u => u == "True" || u == "False");
		Assert.Contains("Are You Ready", o.Updates);
		// The engine always drops in column 0 while the rival alternates 5 and 6, so only the
		// engine can make four.
		o.PlayOut(0, 5, 6);
		Assert.False(Game.Constants.PlayingWithBot);
		Assert.True(Game.Shown("Tab_Buttons_Game_Win"), Player.Screen());
		var board = (DefinedVars.CoinColor[,])Game.Get(E, "gameMatrix");
		Assert.NotEqual(DefinedVars.CoinColor.Default, board[5, 5]);
		Assert.NotEqual(DefinedVars.CoinColor.Default, board[5, 6]);
		// Got counts the engine's four moves, the winning one included, as they reach the rival.
		o.Until(() => o.Got == 4 && Game.VirtualBalance(me) == before + bet);
	}

	[Fact]
	public void J9_EndOfGameRematchBackDoubleTheBetLeaveAndBack()
	{
		// Here the rival hosts and moves first, so its column 6 reaches four before the engine's
		// column 0.
		Opponent o = Opponent.Hosting();
		string me = SystemInfo.deviceUniqueIdentifier;
		int bet = Game.Constants.CurrentRoomBet;
		Player.Frame();
		int staked = Game.VirtualBalance(me);
		o.PlayOut(0, 6);
		Game.Tap("Tab_Buttons_Game_Lose");
		Assert.True(Game.Shown("Tab_Buttons_EndGame"), Player.Screen());
		Game.Tap("Btn_Buttons_EndGame_Rematch");
		o.Until(() => o.Updates.Contains("Rematch"));
		// Back withdraws the request; the bet stays.
		Game.Tap("Btn_Buttons_EndGame_Back");
		o.Until(() => o.Updates.Contains("Rematch Canceled") && Game.Shown("Tab_Buttons_EndGame"));
		Game.Tap("Btn_Buttons_EndGame_DoubleTheBet");
		o.Until(() => o.Updates.Contains("DoubleTheBet"));
		// "True" gives the rival the first move again and the acceptance starts the doubled game.
		o.Say("True");
		o.Say("Rematch Accepted");
		o.PlayOut(0, 6);
		Assert.Equal(2 * bet, Game.Constants.CurrentRoomBet);
		Assert.Equal(staked - 2 * bet, Game.VirtualBalance(me));
		Game.Tap("Tab_Buttons_Game_Lose");
		Game.Tap("Btn_Buttons_EndGame_Leave");
		// Leave takes this user out of the room, which the rival sees, and back to the lobby.
		o.Until(() => o.Left.Contains(Game.Constants.UserName) && Game.Shown("Tab_Buttons_Menu_Lobby"));
	}

	[Fact]
	public void PrivateUpdatesRematchWhileWaitingForADoubleRematchCanceledAndEndGame()
	{
		Opponent o = Opponent.Hosting();
		o.PlayOut(0, 6);
		Game.Tap("Tab_Buttons_Game_Lose");
		int bet = Game.Constants.CurrentRoomBet;
		// This side asked to double; a plain rematch asked meanwhile is refused.
		Game.Tap("Btn_Buttons_EndGame_DoubleTheBet");
		o.Say("Rematch");
		o.Until(() => o.Updates.Contains("Rematch Canceled"));
		Assert.False(Game.Shown("Tab_Buttons_Rematch"));
		// The opponent refuses the double: the bet, not doubled on this side, stays.
		o.Say("Rematch Canceled");
		o.Until(() => Game.Shown("Tab_Buttons_EndGame"));
		Assert.Equal(bet, Game.Constants.CurrentRoomBet);
		// The opponent asks to double, this side accepts, then the opponent withdraws: the bet is halved back.
		o.Say("DoubleTheBet");
		o.Until(() => Game.Shown("Tab_Buttons_Rematch"));
		Game.Tap("Btn_Buttons_Rematch_Accept");
		Assert.Equal(2 * bet, Game.Constants.CurrentRoomBet);
		o.Say("Rematch Canceled");
		o.Until(() => Game.Shown("Tab_Buttons_EndGame"));
		// Withdrawing after acceptance halves the doubled bet, e.g. 20 back to 10.
		Assert.Equal(bet, Game.Constants.CurrentRoomBet);
		o.Say("End Game");
		o.Until(() => o.Left.Contains(Game.Constants.UserName));
	}

	[Fact]
	public void J4_LobbyCreditsOpenAndCloseAndBackToTheMainMenuEndsTheSession()
	{
		Game.GuestToLobby();
		Game.Tap("Btn_Buttons_Menu_Lobby_Credits");
		Assert.False(Game.Shown("Btn_Buttons_Menu_Lobby_JoinGame"));
		Game.Tap("Credit_Back");
		Assert.False(Game.Shown("Btn_Buttons_Menu_Lobby_CreditTex"));
		// Join game connects the guest to the multiplayer server; back returns to the lobby.
		Game.Tap("Btn_Buttons_Menu_Lobby_JoinGame");
		Game.Until(() => Game.Shown("Tab_Buttons_Menu_JoinGame"));
		Game.Tap("Btn_Buttons_JoinGame_Back");
		string name = Game.Constants.UserName;
		// While connected, the guest's name is among the lobby's users.
		Assert.Contains(name, LobbyUsers());
		Game.Tap("Btn_Buttons_Menu_Lobby_Back");
		Assert.True(Game.Shown("Btn_Buttons_Menu_MainMenu_GuestLogin"), Player.Screen());
		// Going back to the main menu removes the App42 user, so looking it up answers with an
		// exception.
		Assert.IsType<App42Exception>(Answer.Of(a => new UserService().GetUser(name, a)));
		Assert.DoesNotContain(name, LobbyUsers());
		Assert.Equal(string.Empty, Game.Constants.UserName);
		Assert.Equal(Constants.UserType.Default, Game.Get(E, "userType"));
	}

	[Fact]
	public void App42AnswerAfterADeleteIsDroppedOnceAndTheNextIsTaken()
	{
		Game.Start();
		// No App42 user to delete: the delete answers with an error, so the flag waits for the next answer.
		Game.Call(E, "GoToMainMenu");
		object user = Answer.Of(a => new UserService().CreateUser("Someone", "pw", "someone@mail.example", a));
		// The first answer after the delete is taken as the delete's own and dropped.
		Game.Call(E, "onCreatedUserApp42", user);
		Assert.False(Game.Constants.IsConnectedToApp42);
		Game.Call(E, "onCreatedUserApp42", user);
		Assert.True(Game.Constants.IsConnectedToApp42);
	}

	[Fact]
	public void J20_DatabaseCallsWithNoButtonAnswerFromTheServer()
	{
		Game.GuestToLobby();
		SC_ForInALine_GameEngine e = E;
		SC_DataBaseKit kit = (SC_DataBaseKit)Game.Get(e, "sc_DataBaseKit");
		string me = SystemInfo.deviceUniqueIdentifier, mail = "player@mail.example", balance = null;
		int money = Game.VirtualBalance(me);
		bool? exists = null, registered = null;
		// Handlers go onto static events, so finally takes them off before other tests run.
		SC_DataBaseKit.ValueFromDataBase onBalance = (v, r) => balance = v;
		SC_DataBaseKit.DataBaseKitisExistServerCallBack onExist = (ok, s) => exists = ok;
		SC_DataBaseKit.DataBaseKitRegisterCallBack onRegister = (ok, s) => registered = ok;
		SC_DataBaseKit.CurrentBalance += onBalance;
		SC_DataBaseKit.isExistInDB += onExist;
		SC_DataBaseKit.isRegistered += onRegister;
		try
		{
			// These three only log the server's answer.
			Assert.Contains("True", Logged(() => e.CheckIfUserRegistered()));
			Assert.Contains("True", Logged(() => e.CheckIfHaveCurrrency(money)));
			// money is the whole balance: that amount passes, one more does not.
			Assert.Contains("False", Logged(() => e.CheckIfHaveCurrrency(money + 1)));
			e.ReturnCurrencyAmount();
			Game.Until(() => balance == money.ToString());
			// The engine's DeleteUser removes one fixed account: start without it.
			e.DeleteUser();
			Player.Run(0.1f);
			// Clears both results, runs the call, gives it 0.1 s of frames and returns whichever
			// callback answered, exists first; null if neither did.
			Func<Action, bool?> after = call => { exists = registered = null; call(); Player.Run(0.1f); return exists ?? registered; };
			Assert.False(after(() => kit.CheckIfExist(mail)));
			Assert.True(after(() => kit.RegisterUser(mail, "secret", "", "")));
			Assert.False(after(() => kit.RegisterUser(mail, "other", "", "")));
			Assert.True(after(() => kit.CheckIfExist(mail)));
			// The server answers unpaid: nothing is credited.
			kit.confirmPayment(new Dictionary<string, string> { { "Email", mail }, { "Amount", "10" } });
			Player.Run(0.1f);
			// An unpaid confirmation leaves the account's real balance at "0".
			Assert.Equal("0", Game.Ask("Service", "ReturnCurrencyAmount", "DeviceUniqueIdentifier", mail)
				.GetProperty("CurrentRealCurrency").GetString());
			e.DeleteUser();
			Player.Run(0.1f);
			Assert.False(after(() => kit.CheckIfExist(mail)));
		}
		finally
		{
			SC_DataBaseKit.CurrentBalance -= onBalance;
			SC_DataBaseKit.isExistInDB -= onExist;
			SC_DataBaseKit.isRegistered -= onRegister;
		}
	}

	/// <summary>
	/// The lines logged while the call runs and a few frames after it.
	/// </summary>
	static string[] Logged(Action call)
	{
		// The old writer is restored in finally even if the call throws.
		TextWriter old = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try
		{
			call();
			Player.Run(0.1f);
		}
		finally
		{
			Console.SetError(old);
		}
		// Trim drops the \r of CRLF lines, so entries compare as plain words like "True"; a
		// trailing newline leaves one empty entry.
		return log.ToString().Split('\n').Select(l => l.Trim()).ToArray();
	}

	/// <summary>
	/// Users in the multiplayer lobby, as a second client sees them.
	/// </summary>
	static string[] LobbyUsers()
	{
		WarpClient w = new WarpClient();
		Answer a = new Answer();
		w.AddLobbyRequestListener(a);
		w.GetLiveLobbyInfo();
		w.Update();
		// R is read after a single Update; if no lobby event arrived by then it is null and the
		// call on it throws.
		return ((LiveRoomInfoEvent)a.R).getJoinedUsers();
	}

	/// <summary>
	/// R keeps the last result handed in: a success value, an exception or a lobby event.
	/// </summary>
	class Answer : App42CallBack, LobbyRequestListener
	{
		public object R;
		public void OnSuccess(object r) { R = r; }
		public void OnException(Exception x) { R = x; }
		public void onGetLiveLobbyInfoDone(LiveRoomInfoEvent e) { R = e; }

		public static object Of(Action<App42CallBack> call)
		{
			Answer a = new Answer();
			call(a);
			// R is read as soon as call returns, so only answers delivered before that are seen;
			// otherwise it is null.
			return a.R;
		}
	}
}
