// Stand-in for the game's server (Smaple.ashx) that SC_DataBaseKit posts to: a loopback HTTP
// server keeping accounts, balances, credit cards and play requests in memory. Public API:
// GameServer.Start() (global namespace) starts it once per process on a free port and returns its URL.
// Billing (DepositMoney, Payment) always answers unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Web;

public static class GameServer
{
	class Account
	{
		public int Virtual, Real;
		public string Password;
		public List<string> Cards = new List<string>();
	}

	class Mail
	{
		public int Id;
		public string InviterId, InvitedId, BetAmount, GameId, State, InviteDate;
	}

	static string url;
	static int lastId;
	static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
	static readonly List<Mail> mails = new List<Mail>();

	/// <summary>
	/// Starts the server on a free loopback port (once) and returns its URL.
	/// </summary>
	public static string Start()
	{
		lock (accounts)
		{
			if (url != null)
			{
				return url;
			}
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			listener.BeginGetContext(OnRequest, listener);
			url = "http://127.0.0.1:" + port + "/Smaple.ashx";
			return url;
		}
	}

	static void OnRequest(IAsyncResult ar)
	{
		HttpListener listener = (HttpListener)ar.AsyncState;
		HttpListenerContext ctx = listener.EndGetContext(ar);
		listener.BeginGetContext(OnRequest, listener);
		string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
		string reply = "False";
		try
		{
			lock (accounts)
			{
				reply = Answer(JsonDocument.Parse(HttpUtility.ParseQueryString(body)["JSON"]).RootElement);
			}
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("GameServer: " + e.Message);
		}
		byte[] bytes = Encoding.UTF8.GetBytes(reply);
		ctx.Response.ContentType = "text/plain; charset=utf-8";
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.Close();
	}

	static string Answer(JsonElement q)
	{
		Func<string, string> arg = k => q.TryGetProperty(k, out JsonElement v) ? v.GetString() : string.Empty;
		string id = arg("DeviceUniqueIdentifier"), email = arg("Email");
		Account a;
		switch (arg("Service"))
		{
			case "SignUp":
				if (!accounts.TryGetValue(id, out a))
				{
					accounts[id] = a = new Account { Virtual = Num(arg("VirtualCurrency")), Real = Num(arg("RealCurrency")) };
				}
				return Balances(a);
			case "UpdateUserCurrency":
				a = Get(id);
				a.Virtual = Apply(a.Virtual, arg("Action"), Num(arg("VirtualCurrency")));
				return Reply("CurrentVirtualCurrency", a.Virtual.ToString());
			case "UpdateUserRealCurrency":
				a = Get(id);
				a.Real = Apply(a.Real, arg("Action"), Num(arg("RealCurrency")));
				return Reply("CurrentRealCurrency", a.Real.ToString());
			case "ReturnCurrencyAmount":
				return Balances(accounts.TryGetValue(id, out a) ? a : new Account());
			case "CheckIfHaveCurrrency":
				return Bool(accounts.TryGetValue(id, out a) && a.Virtual >= Num(arg("VirtualCurrency")));
			case "CheckIfUserRegistered":
				return Bool(accounts.ContainsKey(id));
			case "CheckIfExist":
				return Bool(accounts.ContainsKey(email));
			case "RegisterNewUser":
				if (accounts.ContainsKey(email))
				{
					return Bool(false);
				}
				accounts[email] = new Account { Password = arg("Password") };
				return Bool(true);
			case "DeleteUser":
				return Bool(accounts.Remove(email));
			case "RegisterRealCurrencyUser":
				if (accounts.ContainsKey(email))
				{
					return Reply("RegisterRealCurrencyUser", "False", "Error", "The e-mail is already registered");
				}
				accounts[email] = new Account { Password = arg("Password"), Real = Num(arg("CurrencyAmount")) };
				return Reply("RegisterRealCurrencyUser", "True", "Error", string.Empty);
			case "LoginEmail":
				if (accounts.TryGetValue(email, out a) && a.Password != null && a.Password == arg("Password"))
				{
					return Reply("LoginEmail", "True", "RealCurrency", a.Real.ToString(), "Error", string.Empty);
				}
				return Reply("LoginEmail", "False", "RealCurrency", "0", "Error", "Wrong e-mail or password");
			case "InsertCreditCard":
				string number = arg("CreditNumber");
				if (!accounts.TryGetValue(email, out a) || number.Length < 4)
				{
					return Reply("InsertCreditCard", "False");
				}
				a.Cards.Add(number.Substring(number.Length - 4));
				return Reply("InsertCreditCard", "True");
			case "GetCreditCards":
				if (!accounts.TryGetValue(email, out a))
				{
					return Reply("GetCreditCards", "False");
				}
				Dictionary<string, string> cards = new Dictionary<string, string>();
				for (int i = 0; i < a.Cards.Count; i++)
				{
					cards["CC_" + (i + 1)] = a.Cards[i];
				}
				return Reply("GetCreditCards", "True", "CreditCardsDictionary", JsonSerializer.Serialize(cards));
			case "DepositMoney":
				return Reply("DepositMoney", "False");
			case "Payment":
				return Bool(false);
			case "PushMail":
				mails.Add(new Mail { Id = ++lastId, InviterId = arg("InviterId"), InvitedId = arg("InvitedId"), BetAmount = arg("BetAmount"),
					GameId = arg("GameId"), State = arg("State"),
					InviteDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) });
				return Bool(true);
			case "PullMail":
				Dictionary<string, string> rows = new Dictionary<string, string>();
				foreach (Mail m in mails)
				{
					if (m.InvitedId == id && m.GameId == arg("GameId"))
					{
						rows[rows.Count.ToString()] = JsonSerializer.Serialize(new Dictionary<string, string> { { "Id", m.Id.ToString() },
							{ "InviterId", m.InviterId }, { "BetAmount", m.BetAmount }, { "InviteDate", m.InviteDate }, { "State", m.State } });
					}
				}
				rows["AmountOfRows"] = rows.Count.ToString();
				return JsonSerializer.Serialize(rows);
			case "DeleteMail":
				return Bool(mails.RemoveAll(m => m.Id.ToString() == arg("Id") && m.InvitedId == id && m.GameId == arg("GameId")) > 0);
			case "GetGameId":
				return Reply("GameInstanceId", (++lastId).ToString());
		}
		return Bool(false);
	}

	static Account Get(string id)
	{
		Account a;
		if (!accounts.TryGetValue(id, out a))
		{
			accounts[id] = a = new Account();
		}
		return a;
	}

	static int Num(string s)
	{
		decimal d;
		return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
	}

	/// <summary>
	/// Adds or takes the amount; a take beyond the balance is refused.
	/// </summary>
	static int Apply(int balance, string action, int amount)
	{
		return action == "+" ? balance + amount : balance >= amount ? balance - amount : balance;
	}

	static string Balances(Account a)
	{
		return Reply("CurrentVirtualCurrency", a.Virtual.ToString(), "CurrentRealCurrency", a.Real.ToString());
	}

	static string Bool(bool b)
	{
		return b ? "True" : "False";
	}

	static string Reply(params string[] pairs)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		for (int i = 0; i < pairs.Length; i += 2)
		{
			d[pairs[i]] = pairs[i + 1];
		}
		return JsonSerializer.Serialize(d);
	}
}
