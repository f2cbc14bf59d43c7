// Stand-in for the AppWarp multiplayer client and its server: users, lobby and turn rooms live in one
// in-process table shared by every WarpClient object, so a second client (made by a test) is a real
// opponent. Answers are queued and reach the listeners when the client's Update() is pumped.
using System;
using System.Collections.Generic;
using System.Linq;
using com.shephertz.app42.gaming.multiplayer.client.command;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;

namespace com.shephertz.app42.gaming.multiplayer.client.command
{
	public static class WarpResponseResultCode
	{
		public const byte SUCCESS = 0, RESOURCE_NOT_FOUND = 2, BAD_REQUEST = 4, CONNECTION_ERROR = 5;
	}
}

namespace com.shephertz.app42.gaming.multiplayer.client.events
{
	public class WarpEvent
	{
		internal byte result;
		public byte getResult() { return result; }
	}

	public class ConnectEvent : WarpEvent { }

	public class LobbyEvent : WarpEvent { }

	public class RoomEvent : WarpEvent
	{
		internal RoomData data;
		public RoomData getData() { return data; }
	}

	public class LiveRoomInfoEvent : RoomEvent
	{
		internal string[] users;
		internal Dictionary<string, object> props;
		public string[] getJoinedUsers() { return users; }
		public Dictionary<string, object> getProperties() { return props; }
	}

	public class MatchedRoomsEvent : WarpEvent
	{
		internal RoomData[] rooms;
		public RoomData[] getRoomsData() { return rooms; }
	}

	/// <summary>
	/// A room as the server keeps it: the getters are what clients read, the rest is server state.
	/// </summary>
	public class RoomData
	{
		internal string id, name, owner;
		internal int maxUsers;
		internal Dictionary<string, object> props = new Dictionary<string, object>();
		internal List<string> joined = new List<string>(), subs = new List<string>();
		internal List<MoveEvent> moves = new List<MoveEvent>();
		public string getId() { return id; }
		public string getName() { return name; }
		public string getRoomOwner() { return owner; }
	}

	public class ChatEvent
	{
		internal string sender, message;
		public string getSender() { return sender; }
		public string getMessage() { return message; }
	}

	public class UpdateEvent { }

	public class MoveEvent
	{
		internal string sender, data, nextTurn;
		public string getSender() { return sender; }
		public string getMoveData() { return data; }
		public string getNextTurn() { return nextTurn; }
	}
}

namespace com.shephertz.app42.gaming.multiplayer.client.listener
{
	// Every method has an empty default, so a listener implements only what it needs.
	public interface ConnectionRequestListener
	{
		void onConnectDone(ConnectEvent e) { }
		void onDisconnectDone(ConnectEvent e) { }
	}

	public interface LobbyRequestListener
	{
		void onJoinLobbyDone(LobbyEvent e) { }
		void onGetLiveLobbyInfoDone(LiveRoomInfoEvent e) { }
	}

	public interface ZoneRequestListener
	{
		void onCreateRoomDone(RoomEvent e) { }
		void onDeleteRoomDone(RoomEvent e) { }
		void onGetMatchedRoomsDone(MatchedRoomsEvent e) { }
	}

	public interface RoomRequestListener
	{
		void onSubscribeRoomDone(RoomEvent e) { }
		void onUnSubscribeRoomDone(RoomEvent e) { }
		void onJoinRoomDone(RoomEvent e) { }
		void onLeaveRoomDone(RoomEvent e) { }
		void onGetLiveRoomInfoDone(LiveRoomInfoEvent e) { }
	}

	public interface ChatRequestListener
	{
		void onSendChatDone(byte result) { }
		void onSendPrivateChatDone(byte result) { }
	}

	public interface UpdateRequestListener
	{
		void onSendUpdateDone(byte result) { }
		void onSendPrivateUpdateDone(byte result) { }
	}

	public interface TurnBasedRoomListener
	{
		void onSendMoveDone(byte result) { }
		void onStartGameDone(byte result) { }
		void onStopGameDone(byte result) { }
		void onGetMoveHistoryDone(byte result, MoveEvent[] moves) { }
	}

	public interface NotifyListener
	{
		void onRoomCreated(RoomData room) { }
		void onUserJoinedRoom(RoomData room, string user) { }
		void onUserLeftRoom(RoomData room, string user) { }
		void onChatReceived(ChatEvent e) { }
		void onUpdatePeersReceived(UpdateEvent e) { }
		void onPrivateChatReceived(string sender, string message) { }
		void onPrivateUpdateReceived(string sender, byte[] update, bool fromUdp) { }
		void onMoveCompleted(MoveEvent move) { }
		void onGameStarted(string sender, string roomId, string nextTurn) { }
		void onGameStopped(string sender, string roomId) { }
		void onUserPaused(string locid, bool isLobby, string username) { }
		void onUserResumed(string locid, bool isLobby, string username) { }
	}
}

namespace com.shephertz.app42.gaming.multiplayer.client
{
	/// <summary>
	/// One connection. initialize/GetInstance give the game's client; tests may make more with new WarpClient().
	/// Reset() empties the shared table (users, rooms, ids) and forgets the game's client.
	/// </summary>
	public class WarpClient
	{
		static Dictionary<string, WarpClient> users = new Dictionary<string, WarpClient>();
		static Dictionary<string, RoomData> rooms = new Dictionary<string, RoomData>();
		static int lastId;
		static WarpClient instance;

		readonly Queue<Action> answers = new Queue<Action>();
		readonly List<(Type t, object l)> listeners = new List<(Type, object)>();
		string name, roomId;

		/// <summary>
		/// Both keys are ignored here, so any pair works; AppWarp checks them when connecting and
		/// answers with an authentication error for keys it does not know.
		/// </summary>
		public static void initialize(string apiKey, string secretKey) { instance = new WarpClient(); }
		public static WarpClient GetInstance() { return instance; }

		public static void Reset()
		{
			users.Clear();
			rooms.Clear();
			lastId = 0;
			instance = null;
		}

		public void AddConnectionRequestListener(ConnectionRequestListener l) { listeners.Add((typeof(ConnectionRequestListener), l)); }
		public void AddLobbyRequestListener(LobbyRequestListener l) { listeners.Add((typeof(LobbyRequestListener), l)); }
		public void AddZoneRequestListener(ZoneRequestListener l) { listeners.Add((typeof(ZoneRequestListener), l)); }
		public void AddRoomRequestListener(RoomRequestListener l) { listeners.Add((typeof(RoomRequestListener), l)); }
		public void AddChatRequestListener(ChatRequestListener l) { listeners.Add((typeof(ChatRequestListener), l)); }
		public void AddUpdateRequestListener(UpdateRequestListener l) { listeners.Add((typeof(UpdateRequestListener), l)); }
		public void AddTurnBasedRoomRequestListener(TurnBasedRoomListener l) { listeners.Add((typeof(TurnBasedRoomListener), l)); }
		public void AddNotificationListener(NotifyListener l) { listeners.Add((typeof(NotifyListener), l)); }

		/// <summary>
		/// Delivers the answers queued before this call; answers they cause wait for the next call.
		/// </summary>
		public void Update()
		{
			for (int n = answers.Count; n > 0; n--)
			{
				answers.Dequeue()();
			}
		}

		void Tell<T>(Action<T> a)
		{
			answers.Enqueue(() =>
			{
				foreach (var p in listeners.ToArray())
				{
					if (p.t == typeof(T))
					{
						a((T)p.l);
					}
				}
			});
		}

		static void ToSubscribers(RoomData r, Action<NotifyListener> a)
		{
			foreach (string s in r.subs.ToArray())
			{
				if (users.TryGetValue(s, out WarpClient c))
				{
					c.Tell(a);
				}
			}
		}

		RoomData Room { get { return roomId != null && rooms.TryGetValue(roomId, out RoomData r) ? r : null; } }

		byte Code(bool found) { return name == null ? WarpResponseResultCode.CONNECTION_ERROR : found ? WarpResponseResultCode.SUCCESS : WarpResponseResultCode.RESOURCE_NOT_FOUND; }

		RoomData Find(string id) { return id != null && rooms.TryGetValue(id, out RoomData r) ? r : null; }

		public void Connect(string userName)
		{
			byte code = WarpResponseResultCode.BAD_REQUEST;
			if (!string.IsNullOrEmpty(userName))
			{
				Drop();
				if (users.TryGetValue(userName, out WarpClient old))
				{
					old.Drop();
				}
				name = userName;
				users[name] = this;
				code = WarpResponseResultCode.SUCCESS;
			}
			Tell<ConnectionRequestListener>(l => l.onConnectDone(new ConnectEvent { result = code }));
		}

		public void Disconnect()
		{
			Drop();
			Tell<ConnectionRequestListener>(l => l.onDisconnectDone(new ConnectEvent()));
		}

		void Drop()
		{
			if (name == null)
			{
				return;
			}
			Leave(Room);
			users.Remove(name);
			name = null;
		}

		public void RecoverConnection()
		{
			byte code = Code(true);
			Tell<ConnectionRequestListener>(l => l.onConnectDone(new ConnectEvent { result = code }));
		}

		public void JoinLobby()
		{
			byte code = Code(true);
			Tell<LobbyRequestListener>(l => l.onJoinLobbyDone(new LobbyEvent { result = code }));
		}

		/// <summary>
		/// The lobby holds every connected user.
		/// </summary>
		public void GetLiveLobbyInfo()
		{
			// JoinLobby records nothing in this stub, so the list holds every connected user
			// whether or not they joined the lobby, unlike AppWarp, which lists only users who
			// have joined it.
			var e = new LiveRoomInfoEvent { result = Code(true), data = new RoomData { id = "lobby", name = "lobby" }, users = users.Keys.ToArray() };
			Tell<LobbyRequestListener>(l => l.onGetLiveLobbyInfoDone(e));
		}

		public void CreateTurnRoom(string roomName, string owner, int maxUsers, Dictionary<string, object> properties, int turnTime)
		{
			var r = new RoomData { id = "" + ++lastId, name = roomName, owner = owner, maxUsers = maxUsers, props = new Dictionary<string, object>(properties) };
			byte code = Code(true);
			if (code == 0)
			{
				rooms[r.id] = r;
				foreach (WarpClient c in users.Values)
				{
					c.Tell<NotifyListener>(l => l.onRoomCreated(r));
				}
			}
			Tell<ZoneRequestListener>(l => l.onCreateRoomDone(new RoomEvent { result = code, data = r }));
		}

		/// <summary>
		/// Rooms whose properties hold every asked pair (values compared as text).
		/// </summary>
		public void GetRoomWithProperties(Dictionary<string, object> properties)
		{
			RoomData[] found = rooms.Values.Where(r => properties.All(p => r.props.TryGetValue(p.Key, out object v) && "" + v == "" + p.Value)).ToArray();
			var e = new MatchedRoomsEvent { result = Code(found.Length > 0), rooms = found };
			Tell<ZoneRequestListener>(l => l.onGetMatchedRoomsDone(e));
		}

		public void GetLiveRoomInfo(string id)
		{
			RoomData r = Find(id);
			var e = new LiveRoomInfoEvent { result = Code(r != null), data = r ?? new RoomData { id = id } };
			if (r != null)
			{
				e.users = r.joined.Count == 0 ? null : r.joined.ToArray();
				e.props = new Dictionary<string, object>(r.props);
			}
			Tell<RoomRequestListener>(l => l.onGetLiveRoomInfoDone(e));
		}

		/// <summary>
		/// Refused when the room is full; joining leaves the room the user was in.
		/// </summary>
		public void JoinRoom(string id)
		{
			RoomData r = Find(id);
			byte code = Code(r != null);
			if (code == 0 && !r.joined.Contains(name))
			{
				if (r.joined.Count >= r.maxUsers)
				{
					code = WarpResponseResultCode.BAD_REQUEST;
				}
				else
				{
					Leave(Room);
					r.joined.Add(name);
					string user = name;
					ToSubscribers(r, l => l.onUserJoinedRoom(r, user));
				}
			}
			if (code == 0)
			{
				roomId = id;
			}
			Tell<RoomRequestListener>(l => l.onJoinRoomDone(new RoomEvent { result = code, data = r ?? new RoomData { id = id } }));
		}

		public void SubscribeRoom(string id)
		{
			RoomData r = Find(id);
			byte code = Code(r != null);
			if (code == 0 && !r.subs.Contains(name))
			{
				r.subs.Add(name);
			}
			Tell<RoomRequestListener>(l => l.onSubscribeRoomDone(new RoomEvent { result = code, data = r ?? new RoomData { id = id } }));
		}

		public void LeaveRoom(string id)
		{
			RoomData r = Find(id);
			byte code = Code(r != null && r.joined.Contains(name));
			if (code == 0)
			{
				// A subscribed leaver hears of its own leaving too.
				if (r.subs.Contains(name))
				{
					string user = name;
					Tell<NotifyListener>(l => l.onUserLeftRoom(r, user));
				}
				Leave(r);
			}
			Tell<RoomRequestListener>(l => l.onLeaveRoomDone(new RoomEvent { result = code, data = r ?? new RoomData { id = id } }));
		}

		/// <summary>
		/// Takes the user out of the room and tells the others; a room left empty is deleted.
		/// </summary>
		void Leave(RoomData r)
		{
			if (r == null || !r.joined.Remove(name))
			{
				return;
			}
			r.subs.Remove(name);
			string user = name;
			ToSubscribers(r, l => l.onUserLeftRoom(r, user));
			if (r.joined.Count == 0)
			{
				rooms.Remove(r.id);
			}
			if (roomId == r.id)
			{
				roomId = null;
			}
		}

		public void DeleteRoom(string id)
		{
			RoomData r = Find(id);
			byte code = Code(r != null);
			if (code == 0)
			{
				rooms.Remove(id);
			}
			Tell<ZoneRequestListener>(l => l.onDeleteRoomDone(new RoomEvent { result = code, data = r ?? new RoomData { id = id } }));
		}

		public void sendPrivateUpdate(string toUser, byte[] update)
		{
			string from = name;
			byte code = Code(toUser != null && users.ContainsKey(toUser));
			if (code == 0)
			{
				users[toUser].Tell<NotifyListener>(l => l.onPrivateUpdateReceived(from, update, false));
			}
			Tell<UpdateRequestListener>(l => l.onSendPrivateUpdateDone(code));
		}

		public void sendPrivateChat(string toUser, string message)
		{
			string from = name;
			byte code = Code(toUser != null && users.ContainsKey(toUser));
			if (code == 0)
			{
				users[toUser].Tell<NotifyListener>(l => l.onPrivateChatReceived(from, message));
			}
			Tell<ChatRequestListener>(l => l.onSendPrivateChatDone(code));
		}

		public void SendChat(string message)
		{
			RoomData r = Room;
			byte code = Code(r != null);
			if (code == 0)
			{
				var e = new ChatEvent { sender = name, message = message };
				ToSubscribers(r, l => l.onChatReceived(e));
			}
			Tell<ChatRequestListener>(l => l.onSendChatDone(code));
		}

		/// <summary>
		/// The move goes to the room's subscribers; the turn passes to the next joined user.
		/// </summary>
		public void sendMove(string moveData)
		{
			RoomData r = Room;
			byte code = Code(r != null);
			if (code == 0)
			{
				// There is no turn check here: any joined user may send a move, unlike AppWarp,
				// which answers BAD_REQUEST when it is not the sender's turn.
				var e = new MoveEvent { sender = name, data = moveData, nextTurn = r.joined[(r.joined.IndexOf(name) + 1) % r.joined.Count] };
				r.moves.Add(e);
				ToSubscribers(r, l => l.onMoveCompleted(e));
			}
			Tell<TurnBasedRoomListener>(l => l.onSendMoveDone(code));
		}

		/// <summary>
		/// Starts a new game in the user's room with the starter to move first.
		/// </summary>
		public void startGame()
		{
			RoomData r = Room;
			byte code = Code(r != null);
			if (code == 0)
			{
				string from = name;
				r.moves.Clear();
				ToSubscribers(r, l => l.onGameStarted(from, r.id, from));
			}
			Tell<TurnBasedRoomListener>(l => l.onStartGameDone(code));
		}

		public void stopGame()
		{
			RoomData r = Room;
			byte code = Code(r != null);
			if (code == 0)
			{
				string from = name;
				ToSubscribers(r, l => l.onGameStopped(from, r.id));
			}
			Tell<TurnBasedRoomListener>(l => l.onStopGameDone(code));
		}

		public void getMoveHistory()
		{
			RoomData r = Room;
			byte code = Code(r != null);
			MoveEvent[] moves = r == null ? new MoveEvent[0] : r.moves.ToArray();
			Tell<TurnBasedRoomListener>(l => l.onGetMoveHistoryDone(code, moves));
		}
	}
}
