// Test helper: a second AppWarp client playing the engine's opponent by the engine's own protocol
// (it answers "Are You Ready", starts the game it hosts, takes turns) and keeping what reached it.
using System;
using System.Collections.Generic;
using System.Text;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;
using UnityEngine;
using Xunit;

public class Opponent : NotifyListener, ZoneRequestListener
{
	public const string Name = "Rival";
	public readonly WarpClient C = new WarpClient();
	public readonly List<string> Updates = new List<string>(), Left = new List<string>();
	public string Peer, RoomId;
	bool youStart, starter;
	public int Sent, Got;

	public Opponent()
	{
		C.AddNotificationListener(this);
		C.AddZoneRequestListener(this);
		C.Connect(Name);
	}

	public void onCreateRoomDone(RoomEvent e) { Sit(e.getData()); }

	public void onGetMatchedRoomsDone(MatchedRoomsEvent e) { Sit(e.getRoomsData()[0]); }

	void Sit(RoomData r)
	{
		RoomId = r.getId();
		C.JoinRoom(RoomId);
		C.SubscribeRoom(RoomId);
	}

	/// <summary>
	/// As the host: the engine joined, so the host goes first ("True") and asks if it is ready.
	/// </summary>
	public void onUserJoinedRoom(RoomData r, string user)
	{
		Peer = user;
		Say("True");
		Say("Are You Ready");
	}

	public void onUserLeftRoom(RoomData r, string user) { Left.Add(user); }

	public void onPrivateUpdateReceived(string sender, byte[] update, bool fromUdp)
	{
		string m = Encoding.UTF8.GetString(update);
		Peer = sender;
		Updates.Add(m);
		if (m == "Are You Ready")
			Say("User is Ready To Play");
		else if (m == "User is Ready To Play")
			C.startGame();
	}

	public void onGameStarted(string sender, string roomId, string nextTurn)
	{
		starter = nextTurn == Name;
		youStart = false;
		Sent = Got = 0;
	}

	public void onMoveCompleted(MoveEvent m)
	{
		if (m.getSender() == Name)
			return;
		if (m.getMoveData() == "You Start")
			youStart = true;
		else
			Got++;
	}

	public void Say(string m) { C.sendPrivateUpdate(Peer, Encoding.UTF8.GetBytes(m)); }

	/// <summary>
	/// Runs the game's frames, pumping this client each frame, until the condition holds.
	/// </summary>
	public void Until(Func<bool> condition, float seconds = 5f)
	{
		Assert.True(Player.RunUntil(() => { C.Update(); return condition(); }, seconds), Player.Screen());
	}

	/// <summary>
	/// Plays the started game to its end: the engine taps its column, this client cycles its own.
	/// </summary>
	public void PlayOut(int engineColumn, params int[] mine)
	{
		SC_ForInALine_GameEngine e = Game.Engine;
		Until(() => (bool)Game.Get(e, "isGameStarted"));
		while (!e.GameOver)
		{
			Until(() => e.GameOver || e.CanPlay || ((starter || youStart) ? Sent == Got : Sent < Got));
			if (e.GameOver)
				break;
			if (e.CanPlay)
				Game.Tap("Btn_Col0" + engineColumn);
			else
				C.sendMove("" + mine[Sent++ % mine.Length]);
		}
	}

	/// <summary>
	/// A guest at the join-game menu, connected to the multiplayer server.
	/// </summary>
	public static void GuestToJoinGame()
	{
		Game.GuestToLobby();
		Game.Tap("Btn_Buttons_Menu_Lobby_JoinGame");
		Game.Until(() => Game.Shown("Tab_Buttons_Menu_JoinGame"));
	}

	/// <summary>
	/// The opponent hosts a room with the engine's bet; the engine searches, finds it, joins, and the
	/// game starts with the opponent to move.
	/// </summary>
	public static Opponent Hosting()
	{
		GuestToJoinGame();
		Opponent o = new Opponent();
		o.C.CreateTurnRoom(Name, Name, 2, (Dictionary<string, object>)Game.Get(Game.Engine, "roomProperties"), 60);
		o.Until(() => o.RoomId != null);
		Game.Tap("Btn_Buttons_Menu_JoinGame_RandomOpponent");
		o.Until(() => (bool)Game.Get(Game.Engine, "isGameStarted"));
		return o;
	}
}
