// Test harness: starts the game server stand-in, loads the placeholder scene through the engine
// stand-in and drives the game as the host does (the same Player calls a typed command makes).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using com.shephertz.app42.gaming.multiplayer.client;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	static readonly HttpClient http = new HttpClient();
	static readonly string prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "FourInALine.Tests." + Environment.ProcessId + ".json");

	static Game()
	{
		AppDomain.CurrentDomain.ProcessExit += (s, e) => System.IO.File.Delete(prefs);
	}

	/// <summary>
	/// A fresh start: the server stand-in on loopback, an empty multiplayer table, no Facebook
	/// session, the scene loaded and run until the main menu shows.
	/// </summary>
	public static void Start()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServer.Start());
		WarpClient.Reset();
		// The stored settings live in this run's own file and are read from it again.
		Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
		PlayerPrefs.Reset();
		com.shephertz.app42.paas.sdk.csharp.user.UserService.Reset();
		// A fresh process: the sound manager's one-instance flag starts cleared.
		Set(typeof(SC_AudioManager), "isInstantiate", false);
		if (FB.IsLoggedIn)
		{
			FB.Logout();
		}
		Player.LoadScene();
		Player.Run(1f);
	}

	public static SC_ForInALine_GameEngine Engine
	{
		get { return GameObject.Find("SC_ForInALine_GameEngine").GetComponent<SC_ForInALine_GameEngine>(); }
	}

	public static Constants Constants
	{
		get { return (Constants)Call(Engine, "getConstant"); }
	}

	/// <summary>
	/// The object is active in the hierarchy (GameObject.Find sees active objects only).
	/// </summary>
	public static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	public static void Tap(string name)
	{
		Assert.Null(Player.Tap(name));
	}

	public static void Until(Func<bool> condition, float seconds = 5f)
	{
		Assert.True(Player.RunUntil(condition, seconds), Player.Screen());
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<SpriteText>().Text;
	}

	/// <summary>
	/// Guest login from the main menu to the lobby.
	/// </summary>
	public static void GuestToLobby()
	{
		Start();
		Tap("Btn_Buttons_Menu_MainMenu_GuestLogin");
		Until(() => Shown("Tab_Buttons_Menu_Lobby"));
	}

	public static object Get(object target, string field)
	{
		Type t = target as Type ?? target.GetType();
		return t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
			.GetValue(target is Type ? null : target);
	}

	public static void Set(object target, string field, object value)
	{
		Type t = target as Type ?? target.GetType();
		t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
			.SetValue(target is Type ? null : target, value);
	}

	public static object Call(object target, string method, params object[] args)
	{
		Type t = target as Type ?? target.GetType();
		return t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
			.Invoke(target is Type ? null : target, args);
	}

	/// <summary>
	/// Posts to the game server the form the database kit posts (pairs of key and value) and gives
	/// the answer's text.
	/// </summary>
	public static string Post(params string[] pairs)
	{
		var json = new Dictionary<string, string>();
		for (int i = 0; i < pairs.Length; i += 2)
		{
			json[pairs[i]] = pairs[i + 1];
		}
		var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "JSON", JsonSerializer.Serialize(json) } });
		return http.PostAsync(Constants.addressToDB, form).Result.Content.ReadAsStringAsync().Result;
	}

	/// <summary>
	/// Asks the game server what it keeps, for the answers that are JSON.
	/// </summary>
	public static JsonElement Ask(params string[] pairs)
	{
		return JsonDocument.Parse(Post(pairs)).RootElement;
	}

	public static int VirtualBalance(string id)
	{
		return int.Parse(Ask("Service", "ReturnCurrencyAmount", "DeviceUniqueIdentifier", id)
			.GetProperty("CurrentVirtualCurrency").GetString());
	}
}
