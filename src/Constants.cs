/*
 * Holds one session's mutable state in public fields, fixed game values, the text for each
 * MessageCode, and checks for e-mail, amount and card input. The constructor runs Clearall, so a
 * new instance starts with empty strings, false flags and zero amounts, and the same call wipes
 * the session again later. The static helpers need no instance. CheckIfValid is the one member
 * that reaches outside the class: it reports a failure through the engine's static setErrorMessage
 * as well as returning false. addressToDB reads the environment on every access, so Program's
 * setting in Main applies as long as it comes before the scene loads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// The game's settings, the session's state and the rules of its forms. The engine creates one
/// in Awake and reads it through getConstant().
/// </summary>
public class Constants
{
	public enum UserType { Default, Guest, Facebook };
	public enum moneyState { VirtualCurrency, RealCurrency };
	public enum botState { Default, LookForRed, LooKForYellow };
	/// <summary>
	/// Default has no case in ErrorsMessages, so it yields an empty text.
	/// </summary>
	public enum MessageCode
	{
		Default, InternetError, ConnectionError, CheckServerConnection, SubscribeRoomFailed, GameIDfailed,
		OpponentConnect, OpponentDisconnect, OpponentRejected, Opponent_Left_Message, MustLoginToFb,
		SomethingWentWrongInYourPurchase, NOT_ENOUGH_MONEY, OPPONENTS_NOT_ONLINE, SEND_MAIL_SUCCESS,
		Email_Missing, Email_not_Valid, Password_Missmatch, User_Not_Found, RegisterFailture,
		SelectCreditCardProccess, AmountIncorrect, DepositeFailure, NewCreditCardFailure, NoGetdataCreditCard
	};

	/// <summary>
	/// After construction none of these is null: Clearall sets each to string.Empty, so callers can
	/// concatenate or compare them without null checks.
	/// </summary>
	public string UserName, UserPWD, UserEmail, RoomID, CurrentRoomName, App42opponent, Opponent, OpponentEmail, GameID, GameName;
	public bool IsConnectedToApp42, IsConnectedToAppWarp, IsHost, PlayingWithBot, IsClientFirst;
	public int CurrentRoomBet, getTotalMoney, getTotalVirtualMoney, getTotalRealMoney;

	public readonly int getColmns = 7;
	public readonly string[] Names = { "Alex", "Sam", "Robin", "Charlie", "Jordan", "Taylor" };
	/// <summary>
	/// One Random per instance, so repeated draws come from one sequence instead of from generators
	/// made close together.
	/// </summary>
	public readonly Random rand = new Random();
	public readonly string GetApiKey = "api-key", getSecretKey = "secret-key";

	/// <summary>
	/// The game server's address: the setting GAME_SERVER_URL where it is set.
	/// </summary>
	public static string addressToDB
	{
		// Not cached: each read asks the environment again, and the fallback applies only while
		// the variable is unset.
		get { return Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://gameserver.example//Smaple.ashx"; }
	}

	public Constants()
	{
		// Without this call the string fields would start as null rather than string.Empty.
		Clearall();
	}

	/// <summary>
	/// A fresh session: no user, room, opponent or balance.
	/// </summary>
	public void Clearall()
	{
		UserName = UserPWD = UserEmail = RoomID = CurrentRoomName = App42opponent = Opponent = OpponentEmail = GameID = GameName = string.Empty;
		IsConnectedToApp42 = IsConnectedToAppWarp = IsHost = PlayingWithBot = IsClientFirst = false;
		CurrentRoomBet = getTotalMoney = getTotalVirtualMoney = getTotalRealMoney = 0;
	}

	public static string ErrorsMessages(MessageCode code)
	{
		switch (code)
		{
			case MessageCode.InternetError: return "No internet connection.";
			case MessageCode.ConnectionError: return "Connection error, please try again.";
			case MessageCode.CheckServerConnection: return "Cannot reach the server, check your connection.";
			case MessageCode.SubscribeRoomFailed: return "Could not enter the room.";
			case MessageCode.GameIDfailed: return "Could not start the game.";
			case MessageCode.OpponentConnect: return "Your opponent is back.";
			case MessageCode.OpponentDisconnect: return "Your opponent lost the connection.";
			case MessageCode.OpponentRejected: return "Your opponent declined.";
			case MessageCode.Opponent_Left_Message: return "Your opponent left the game.";
			case MessageCode.MustLoginToFb: return "Please log in with Facebook first.";
			case MessageCode.SomethingWentWrongInYourPurchase: return "Something went wrong in your purchase.";
			case MessageCode.NOT_ENOUGH_MONEY: return "Not enough money.";
			case MessageCode.OPPONENTS_NOT_ONLINE: return "Your friend is not online.";
			case MessageCode.SEND_MAIL_SUCCESS: return "Play request sent.";
			case MessageCode.Email_Missing: return "Please enter your e-mail.";
			case MessageCode.Email_not_Valid: return "The e-mail is not valid.";
			case MessageCode.Password_Missmatch: return "The passwords do not match.";
			case MessageCode.User_Not_Found: return "Wrong e-mail or password.";
			case MessageCode.RegisterFailture: return "Registration failed.";
			case MessageCode.SelectCreditCardProccess: return "Please select a credit card.";
			case MessageCode.AmountIncorrect: return "The amount is not correct.";
			case MessageCode.DepositeFailure: return "The deposit failed.";
			case MessageCode.NewCreditCardFailure: return "The credit card details are not valid.";
			case MessageCode.NoGetdataCreditCard: return "Could not load your credit cards.";
		}
		// Reached for Default and for any integer cast to MessageCode that has no case above, so
		// the caller gets an empty text rather than an exception.
		return string.Empty;
	}

	public static byte[] GetBytes(string text)
	{
		// UTF-8 in both directions, so GetString(GetBytes(s)) returns s for any valid string; "é",
		// for example, becomes two bytes.
		return Encoding.UTF8.GetBytes(text);
	}

	public static string GetString(byte[] bytes)
	{
		return Encoding.UTF8.GetString(bytes);
	}

	public static bool IsValidEmail(string email)
	{
		return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}

	/// <summary>
	/// True when value is a whole number above 0.
	/// </summary>
	public static bool IsCorrectNumber(string field, string value)
	{
		int n;
		// NumberStyles.None accepts digits only: "12" gives true, but " 12", "+12", "-5" and "1.5"
		// fail to parse. "0" parses and is then rejected by n > 0, and a value above int.MaxValue
		// fails to parse, so it also gives false.
		return int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out n) && n > 0;
	}

	/// <summary>
	/// Checks the new card form; on the first failing field sets the engine's error and returns false.
	/// </summary>
	public static bool CheckIfValid(Dictionary<string, string> form)
	{
		string v;
		// Short-circuits at the first missing key or bad value, and v is reused for each field. A
		// number must be 13 to 19 digits with no spaces, the CVC 3 or 4 digits, and the expiry
		// MM/YY with a month from 01 to 12, so "07/27" passes while "7/27" and "13/27" fail. The
		// name only has to contain something other than whitespace.
		bool ok = form.TryGetValue("CC_Number", out v) && Regex.IsMatch(v, @"^[0-9]{13,19}$")
			&& form.TryGetValue("CC_CVC", out v) && Regex.IsMatch(v, @"^[0-9]{3,4}$")
			&& form.TryGetValue("CC_Exp", out v) && Regex.IsMatch(v, @"^(0[1-9]|1[0-2])/[0-9]{2}$")
			&& form.TryGetValue("CC_FullName", out v) && v.Trim().Length > 0;
		if (!ok)
		{
			// Every failing field raises the same code, so the message shown does not say which
			// field was wrong.
			SC_ForInALine_GameEngine.setErrorMessage(MessageCode.NewCreditCardFailure);
		}
		return ok;
	}
}
