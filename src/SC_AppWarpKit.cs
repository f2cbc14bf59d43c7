/*
 * Each request method passes its arguments straight to the WarpClient singleton and returns
 * nothing. The caller learns the outcome only from the result code in the matching
 * SC_Listener_AppWarp event. WarpInit has to run before any request, because every method
 * dereferences Client, and only Update guards against it being null. A single listener object,
 * made in WarpInit, receives all callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;
using com.shephertz.app42.gaming.multiplayer.client;

/// <summary>
/// Sends the game's requests to the AppWarp client. Answers come back on a later frame through
/// the static events of SC_Listener_AppWarp, as Update pumps the client every frame.
/// </summary>
public class SC_AppWarpKit : MonoBehaviour
{
	/// <summary>
	/// Fetched on every use rather than stored, so it always refers to the instance that the latest
	/// initialize created.
	/// </summary>
	static WarpClient Client { get { return WarpClient.GetInstance(); } }

	/// <summary>
	/// Initialises the client and registers one listener for every kind of callback.
	/// </summary>
	public static void WarpInit(string apiKey, string secretKey)
	{
		WarpClient.initialize(apiKey, secretKey);
		// One object is registered under all eight listener kinds, so every callback comes out
		// through the same set of static events.
		SC_Listener_AppWarp listener = new SC_Listener_AppWarp();
		Client.AddConnectionRequestListener(listener);
		Client.AddLobbyRequestListener(listener);
		Client.AddZoneRequestListener(listener);
		Client.AddRoomRequestListener(listener);
		Client.AddChatRequestListener(listener);
		Client.AddUpdateRequestListener(listener);
		Client.AddTurnBasedRoomRequestListener(listener);
		Client.AddNotificationListener(listener);
		Debug.Log("AppWarp initialised");
	}

	void Update()
	{
		// The guard lets frames that run before WarpInit do nothing instead of throwing.
		if (Client != null)
			Client.Update();
	}

	public void connectToAppWarp(string userName)
	{
		Debug.Log("AppWarp connect: " + userName);
		Client.Connect(userName);
	}

	public void DisconnectFromAppWarp() { Client.Disconnect(); }

	public void RecoverConnection() { Client.RecoverConnection(); }

	public void JoinToLoby() { Client.JoinLobby(); }

	public void GetLiveLobbyInfo() { Client.GetLiveLobbyInfo(); }

	public void GetRoomWithProperties(Dictionary<string, object> properties) { Client.GetRoomWithProperties(properties); }

	public void CreateTurnBaseRoom(string name, string owner, int maxUsers, Dictionary<string, object> properties, int turnTime)
	{
		Debug.Log("AppWarp create room: " + name);
		Client.CreateTurnRoom(name, owner, maxUsers, properties, turnTime);
	}

	public void GetLiveRoomInfo(string roomId) { Client.GetLiveRoomInfo(roomId); }

	public void JoinToRoom(string roomId) { Client.JoinRoom(roomId); }

	public void RegisterToRoom(string roomId) { Client.SubscribeRoom(roomId); }

	public void LeaveFromRoom(string roomId) { Client.LeaveRoom(roomId); }

	public void DeleteRoom(string roomId) { Client.DeleteRoom(roomId); }

	public void sendPrivateUpdate(string userName, byte[] update) { Client.sendPrivateUpdate(userName, update); }

	public void SendPrivateChat(string userName, string message) { Client.sendPrivateChat(userName, message); }

	public void sendChat(string message) { Client.SendChat(message); }

	public void sendMove(string moveData) { Client.sendMove(moveData); }

	public void startGame() { Client.startGame(); }

	public void stopGame() { Client.stopGame(); }

	public void GetMovesHistory() { Client.getMoveHistory(); }
}
