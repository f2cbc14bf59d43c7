/*
 * Implements all eight AppWarp listener interfaces so that a single registered object can receive
 * every callback. Each method checks its static event for subscribers and, if there are any,
 * passes its arguments through unchanged without reading or changing them. The events are static,
 * so subscribers do not need a reference to any listener object, and every instance feeds the same
 * handlers. Callbacks run inside the client's Update, which SC_AppWarpKit calls each frame. A
 * static event keeps its subscribers reachable, so an object that subscribes should unsubscribe
 * before it is destroyed, or it will keep receiving calls.
 */
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;

namespace AssemblyCSharp
{
	/// <summary>
	/// Receives every kind of AppWarp callback and hands each one on through a static event, which
	/// fires only if something has subscribed to it.
	/// </summary>
	public class SC_Listener_AppWarp : ConnectionRequestListener, LobbyRequestListener, ZoneRequestListener,
		RoomRequestListener, ChatRequestListener, UpdateRequestListener, TurnBasedRoomListener, NotifyListener
	{
		/// <summary>
		/// Connect and disconnect share this type; a handler reads the outcome from the event's
		/// getResult.
		/// </summary>
		public delegate void ConnectCallBack(ConnectEvent eventObj);
		public delegate void LobbyCallBack(LobbyEvent eventObj);
		/// <summary>
		/// Used by both lobby info and room info, so a handler attached to both must tell them
		/// apart by getData.
		/// </summary>
		public delegate void LiveRoomInfoCallBack(LiveRoomInfoEvent eventObj);
		public delegate void MatchedRoomsCallBack(MatchedRoomsEvent eventObj);
		public delegate void RoomCallBack(RoomEvent eventObj);
		/// <summary>
		/// Carries only the result code, where 0 means success; no room or user comes with it.
		/// </summary>
		public delegate void ResultCallBack(byte result);
		public delegate void RoomDataCallBack(RoomData eventObj);
		/// <summary>
		/// The user's name arrives separately from the room, because the room's data does not say
		/// who joined or left.
		/// </summary>
		public delegate void RoomUserCallBack(RoomData eventObj, string userName);
		public delegate void ChatCallBack(ChatEvent eventObj);
		public delegate void UpdateCallBack(UpdateEvent eventObj);
		/// <summary>
		/// fromUdp reports how the update travelled and is passed on as received.
		/// </summary>
		public delegate void PrivateUpdateCallBack(string sender, byte[] update, bool fromUdp);
		public delegate void PrivateChatCallBack(string sender, string message);
		public delegate void MoveCallBack(MoveEvent move);
		public delegate void GameStartedCallBack(string sender, string roomId, string nextTurn);
		public delegate void GameStoppedCallBack(string sender, string roomId);
		/// <summary>
		/// Pause and resume share this shape; locid together with isLobby says whether the user was
		/// in the lobby or in a room.
		/// </summary>
		public delegate void UserPausedCallBack(string locid, bool isLobby, string username);
		/// <summary>
		/// The history array is passed along exactly as the client delivered it.
		/// </summary>
		public delegate void MoveHistoryCallBack(byte result, MoveEvent[] history);

		/// <summary>
		/// Raised by onConnectDone; the event names do not match the callback names, so search by
		/// the callback when tracing a path.
		/// </summary>
		public static event ConnectCallBack onConnectToAppWarp;
		/// <summary>
		/// Raised by onDisconnectDone, with the same ConnectEvent type that the connect answer
		/// uses.
		/// </summary>
		public static event ConnectCallBack onDisconnectFromAppWarp;
		public static event LobbyCallBack OnJoinLobbyDone;
		public static event LiveRoomInfoCallBack OnGetLiveLobbyInfoDone;
		/// <summary>
		/// Raised by onGetLiveRoomInfoDone; unlike most events here, its name starts in lower case.
		/// </summary>
		public static event LiveRoomInfoCallBack onGetLiveRoomInfo;
		public static event MatchedRoomsCallBack OnMatchedRooms;
		/// <summary>
		/// Subscribe, unsubscribe, join, leave, create and delete each get their own event, even
		/// though all of them carry a RoomEvent.
		/// </summary>
		public static event RoomCallBack OnSubscribeToRoom;
		public static event RoomCallBack OnUnSubscribeToRoom;
		public static event RoomCallBack OnJoinToRoom;
		public static event RoomCallBack OnLeaveFromRoom;
		public static event RoomCallBack OnCreateRoomDone;
		public static event RoomCallBack OnDeleteRoomDone;
		/// <summary>
		/// These fire when the sender's own request is answered; what other users receive comes
		/// through the Received and Completed events below.
		/// </summary>
		public static event ResultCallBack OnSendPrivateUpdate;
		public static event ResultCallBack OnSendUpdate;
		public static event ResultCallBack OnSendChat;
		public static event ResultCallBack OnSendPrivateChat;
		public static event ResultCallBack OnSendMove;
		public static event ResultCallBack OnStartGameDone;
		public static event ResultCallBack OnStopGameDone;
		/// <summary>
		/// A notification that some room was created, which is separate from OnCreateRoomDone, the
		/// answer to this client's own create request.
		/// </summary>
		public static event RoomDataCallBack OnRoomCreated;
		public static event RoomUserCallBack OnUserJoinRoom;
		public static event RoomUserCallBack OnUserLeftRoom;
		public static event ChatCallBack OnChatReceived;
		public static event UpdateCallBack OnUpdatePeersReceived;
		public static event PrivateUpdateCallBack OnPrivateUpdateReceived;
		public static event PrivateChatCallBack OnPrivateChatReceived;
		public static event MoveCallBack OnMoveCompleted;
		public static event GameStartedCallBack OnGameStarted;
		public static event GameStoppedCallBack OnGameStopped;
		public static event UserPausedCallBack OnUserPaused;
		public static event UserPausedCallBack OnUserResumed;
		public static event MoveHistoryCallBack OnGetMoveHistoryDone;

		/// <summary>
		/// The null test is needed because invoking an event with no subscribers throws
		/// NullReferenceException; every method below uses the same pattern.
		/// </summary>
		public void onConnectDone(ConnectEvent e) { if (onConnectToAppWarp != null) onConnectToAppWarp(e); }
		public void onDisconnectDone(ConnectEvent e) { if (onDisconnectFromAppWarp != null) onDisconnectFromAppWarp(e); }
		public void onJoinLobbyDone(LobbyEvent e) { if (OnJoinLobbyDone != null) OnJoinLobbyDone(e); }
		public void onGetLiveLobbyInfoDone(LiveRoomInfoEvent e) { if (OnGetLiveLobbyInfoDone != null) OnGetLiveLobbyInfoDone(e); }
		public void onGetLiveRoomInfoDone(LiveRoomInfoEvent e) { if (onGetLiveRoomInfo != null) onGetLiveRoomInfo(e); }
		public void onGetMatchedRoomsDone(MatchedRoomsEvent e) { if (OnMatchedRooms != null) OnMatchedRooms(e); }
		public void onSubscribeRoomDone(RoomEvent e) { if (OnSubscribeToRoom != null) OnSubscribeToRoom(e); }
		public void onUnSubscribeRoomDone(RoomEvent e) { if (OnUnSubscribeToRoom != null) OnUnSubscribeToRoom(e); }
		public void onJoinRoomDone(RoomEvent e) { if (OnJoinToRoom != null) OnJoinToRoom(e); }
		public void onLeaveRoomDone(RoomEvent e) { if (OnLeaveFromRoom != null) OnLeaveFromRoom(e); }
		public void onCreateRoomDone(RoomEvent e) { if (OnCreateRoomDone != null) OnCreateRoomDone(e); }
		public void onDeleteRoomDone(RoomEvent e) { if (OnDeleteRoomDone != null) OnDeleteRoomDone(e); }
		/// <summary>
		/// The result byte goes through unchanged, so subscribers compare it with the library's
		/// result codes themselves.
		/// </summary>
		public void onSendPrivateUpdateDone(byte result) { if (OnSendPrivateUpdate != null) OnSendPrivateUpdate(result); }
		public void onSendUpdateDone(byte result) { if (OnSendUpdate != null) OnSendUpdate(result); }
		public void onSendChatDone(byte result) { if (OnSendChat != null) OnSendChat(result); }
		public void onSendPrivateChatDone(byte result) { if (OnSendPrivateChat != null) OnSendPrivateChat(result); }
		public void onSendMoveDone(byte result) { if (OnSendMove != null) OnSendMove(result); }
		public void onStartGameDone(byte result) { if (OnStartGameDone != null) OnStartGameDone(result); }
		public void onStopGameDone(byte result) { if (OnStopGameDone != null) OnStopGameDone(result); }
		public void onRoomCreated(RoomData room) { if (OnRoomCreated != null) OnRoomCreated(room); }
		public void onUserJoinedRoom(RoomData room, string user) { if (OnUserJoinRoom != null) OnUserJoinRoom(room, user); }
		public void onUserLeftRoom(RoomData room, string user) { if (OnUserLeftRoom != null) OnUserLeftRoom(room, user); }
		public void onChatReceived(ChatEvent e) { if (OnChatReceived != null) OnChatReceived(e); }
		public void onUpdatePeersReceived(UpdateEvent e) { if (OnUpdatePeersReceived != null) OnUpdatePeersReceived(e); }
		/// <summary>
		/// The sender's name and the raw bytes are handed on without decoding; turning the bytes
		/// back into text is up to the subscriber.
		/// </summary>
		public void onPrivateUpdateReceived(string sender, byte[] update, bool fromUdp) { if (OnPrivateUpdateReceived != null) OnPrivateUpdateReceived(sender, update, fromUdp); }
		public void onPrivateChatReceived(string sender, string message) { if (OnPrivateChatReceived != null) OnPrivateChatReceived(sender, message); }
		public void onMoveCompleted(MoveEvent move) { if (OnMoveCompleted != null) OnMoveCompleted(move); }
		/// <summary>
		/// nextTurn names the user who moves first in the new game.
		/// </summary>
		public void onGameStarted(string sender, string roomId, string nextTurn) { if (OnGameStarted != null) OnGameStarted(sender, roomId, nextTurn); }
		public void onGameStopped(string sender, string roomId) { if (OnGameStopped != null) OnGameStopped(sender, roomId); }
		public void onUserPaused(string locid, bool isLobby, string username) { if (OnUserPaused != null) OnUserPaused(locid, isLobby, username); }
		public void onUserResumed(string locid, bool isLobby, string username) { if (OnUserResumed != null) OnUserResumed(locid, isLobby, username); }
		/// <summary>
		/// The history array is not copied, so every subscriber receives the same array object.
		/// </summary>
		public void onGetMoveHistoryDone(byte result, MoveEvent[] history) { if (OnGetMoveHistoryDone != null) OnGetMoveHistoryDone(result, history); }
	}
}
