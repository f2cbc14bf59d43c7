// Job tests J5, J7, J8, J10, J18, J19, J21: the scene, frames and Player input, as the host drives them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Coin = DefinedVars.CoinColor;

/// <summary>
/// Engine fields are named by string in Game.Get and Game.Set, so the compiler does not check those
/// names.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Records whether the column preview's renderer was on in any frame.
	/// </summary>
	class PreviewWatch : MonoBehaviour
	{
		/// <summary>
		/// The |= keeps one frame with the preview on from being cleared by later frames with it
		/// off.
		/// </summary>
		public bool seen;

		void Update()
		{
			// Find returns null if the preview object is missing, and the renderer access then
			// throws.
			seen |= GameObject.Find("Tex_Gui_DrawLine").renderer.enabled;
		}
	}

	static SC_ForInALine_GameEngine E
	{
		get { return Game.Engine; }
	}

	static bool MyTurn
	{
		get { return E.CanPlay && E.IsCurrentPlayerMovment && !E.GameOver; }
	}

	static List<int> Free
	{
		// Coins per column, as RuleTests.Put counts them: 0 is an empty column, 6 a full one.
		get { return (List<int>)Game.Get(E, "freeSpotIndex"); }
	}

	static int Coins(Coin c)
	{
		return ((Coin[,])Game.Get(E, "gameMatrix")).Cast<Coin>().Count(x => x == c);
	}

	/// <summary>
	/// Guest, join game, bet slider to the value, random opponent: alone, the computer.
	/// </summary>
	static void ToComputerGame(float bet)
	{
		Game.GuestToLobby();
		Game.Tap("Btn_Buttons_Menu_Lobby_JoinGame");
		Game.Until(() => Game.Shown("Btn_Buttons_Menu_JoinGame_RandomOpponent"));
		Assert.Null(Player.Drag("Btn_Buttons_Menu_JoinGame_MoneySlider", bet));
		Game.Tap("Btn_Buttons_Menu_JoinGame_RandomOpponent");
		// Up to 60 s, since J7 shows the computer stands in no sooner than 15 s after the room
		// exists.
		Game.Until(() => Game.Constants.PlayingWithBot && Game.Shown("Tab_Buttons_Game"), 60);
	}

	[Fact]
	public void J5_JoinGameSliderOffersOnlyTheBetsTheBalanceAllows()
	{
		Game.GuestToLobby();
		Game.Constants.getTotalMoney = 7;
		Game.Tap("Btn_Buttons_Menu_Lobby_JoinGame");
		Game.Until(() => Game.Shown("Btn_Buttons_Menu_JoinGame_MoneySlider"));
		// A balance of 7 allows the 1 and 5 bets, as RuleTests shows for balances 5 and 9, so the
		// slider's far end gives 5.
		Assert.Null(Player.Drag("Btn_Buttons_Menu_JoinGame_MoneySlider", 1f));
		Assert.Equal("5$", Game.Text("Txt_Gui_JoinGame_MoneyBarBG"));
		Assert.Equal(5, Game.Constants.CurrentRoomBet);
		Assert.Null(Player.Drag("Btn_Buttons_Menu_JoinGame_MoneySlider", 0.2f));
		Assert.Equal("1$", Game.Text("Txt_Gui_JoinGame_MoneyBarBG"));
	}

	[Fact]
	public void J7_ComputerOpponentPlaysToTheEndAndPaysThePot()
	{
		Game.GuestToLobby();
		int before = Game.VirtualBalance(SystemInfo.deviceUniqueIdentifier);
		Game.Tap("Btn_Buttons_Menu_Lobby_JoinGame");
		Game.Until(() => Game.Shown("Btn_Buttons_Menu_JoinGame_RandomOpponent"));
		Assert.Null(Player.Drag("Btn_Buttons_Menu_JoinGame_MoneySlider", 1f));
		Game.Tap("Btn_Buttons_Menu_JoinGame_RandomOpponent");
		Game.Until(() => (bool)Game.Get(E, "isRoomCreated"), 30);
		Assert.Equal(3, Game.Get(E, "TimesBeforeCreatingARoom"));
		float created = Time.time;
		Game.Until(() => Game.Constants.PlayingWithBot && Game.Shown("Tab_Buttons_Game"), 20);
		Assert.True(Time.time - created >= 15f);
		int bet = Game.Constants.CurrentRoomBet;
		Assert.Equal(10, bet);
		// One move each: the computer answers.
		Game.Until(() => MyTurn, 10);
		Assert.Null(Player.Hold("Btn_Col06", 0.2f));
		Game.Until(() => MyTurn, 10);
		// The opponent's colour is the one that is not current; one coin of it shows the computer
		// answered.
		Assert.True(Coins(E.currentCoinColor == Coin.RedCoin ? Coin.YellowCoin : Coin.RedCoin) >= 1);
		// Three of the player's coins (named by their cell, as dropped coins are) stand in an empty
		// column: the fourth wins the pot.
		int c = Free.FindIndex(f => f == 0);
		Coin[,] board = (Coin[,])Game.Get(E, "gameMatrix");
		for (int r = 5; r > 2; r--)
		{
			board[r, c] = E.currentCoinColor;
			// The empty string forces string concatenation: row 5 column 3 is named "53", not 5 +
			// 3 = 8.
			new GameObject(r + "" + c);
		}
		// With a count of 3 the next coin lands in row 5 - 3 = 2, the fourth of rows 2 to 5.
		Free[c] = 3;
		Assert.Null(Player.Hold("Btn_Col0" + c, 0.2f));
		Game.Until(() => Game.Shown("Tab_Buttons_Game_Win"));
		Player.Run(1f);
		// The win leaves the balance one bet, here 10, above its lobby value.
		Assert.Equal(before + bet, Game.VirtualBalance(SystemInfo.deviceUniqueIdentifier));
	}

	[Fact]
	public void J8_ColumnPreviewDropAndTheTimersForcedMove()
	{
		ToComputerGame(0f);
		Game.Until(() => MyTurn, 10);
		// Added only once it is this side's turn, so it samples the frames of the held column.
		PreviewWatch watch = E.gameObject.AddComponent<PreviewWatch>();
		Assert.Null(Player.Hold("Btn_Col03", 0.3f));
		Assert.True(watch.seen);
		// Free[3] already counts the new coin, so its row is 5 - Free[3] + 1: in an empty column
		// the count becomes 1 and the name is "53".
		Assert.NotNull(GameObject.Find(5 - Free[3] + 1 + "3"));
		Assert.False(E.CanPlay);
		Assert.True(Game.Shown("Tex_Gui_RightPlayerTurn"));

		// Left alone for the 31 s of the turn, the timer drops a coin for the player.
		Game.Until(() => MyTurn, 10);
		int mine = Coins(Coin.YellowCoin);
		float start = Time.time;
		Game.Until(() => Coins(Coin.YellowCoin) == mine + 1, 33);
		// The timer's coin comes no sooner than 30 s; the 33 s limit only bounds the wait.
		Assert.True(Time.time - start >= 30f);

		// issue 9 slip 2: all columns but one full, the forced move still finds the free one.
		for (int col = 0; col < 7; col++)
		{
			// An empty board each pass; only the counters mark the other six columns full, e.g. 6,
			// 6, 0, 6, 6, 6, 6 for col 2.
			Game.Set(E, "gameMatrix", new Coin[6, 7]);
			Free.Clear();
			Free.AddRange(Enumerable.Range(0, 7).Select(i => i == col ? 0 : 6));
			E.GameOver = false;
			E.ChangeTurn(false, true, true, false);
			E.currentCoinColor = Coin.YellowCoin;
			// Backdating the turn's start by 31 s lets the single frame that follows find the time
			// spent.
			Game.Set(E, "currentTime", Time.time - 31f);
			Player.Frame();
			// The forced coin went into the only column with room, its counter going from 0 to 1.
			Assert.Equal(1, Free[col]);
		}
	}

	[Fact]
	public void J10_ChatChatIconAndSoundIconInAGame()
	{
		ToComputerGame(0f);
		Game.Tap("Btn_Button_Game_Chat");
		Assert.Null(Player.Type("hello there"));
		Assert.Contains("Guest hello there", Game.Text("Txt_Gui_ChatText"));
		// A signed-in user's line carries the first name instead.
		SC_ForInALine_GameEngine.userInfo.firstName = "Dana";
		Game.Tap("Btn_Button_Game_Chat");
		Assert.Null(Player.Type("hi"));
		Assert.Contains("Dana hi", Game.Text("Txt_Gui_ChatText"));
		Game.Tap("Btn_Button_Game_ChatIcon");
		Assert.False(Game.Shown("Txt_Gui_ChatText") || Game.Shown("Btn_Button_Game_Chat"));
		Game.Tap("Btn_Button_Game_ChatIcon");
		Assert.True(Game.Shown("Txt_Gui_ChatText") && Game.Shown("Btn_Button_Game_Chat"));
		Game.Tap("Btn_Button_Game_SoundIcon");
		Assert.False(SC_AudioManager.sound);
		Game.Tap("Btn_Button_Game_SoundIcon");
		Assert.True(SC_AudioManager.sound);
	}

	[Fact]
	public void J18_SoundBankEffectsAndStoredSettings()
	{
		SC_AudioManager audio = null;
		try
		{
			Game.Start();
			Game.Tap("Btn_Buttons_Menu_MainMenu_GuestLogin");
			// Clip names carry a "Sounds/" prefix that PlayBackgroundSound's names lack: "Win"
			// plays as "Sounds/Win".
			Assert.Contains(SC_AudioManager.audioSources, s => s.isPlaying && s.clip.name == "Sounds/Click");
			audio = GameObject.Find("SC_GuiManager").GetComponent<SC_AudioManager>();
			// A second background track ends the first one's repeats.
			audio.shouldRepeat = true;
			audio.PlayBackgroundSound("Click");
			Player.Run(0.5f);
			audio.PlayBackgroundSound("Win");
			Player.Run(0.7f);
			Assert.Equal("Sounds/Win", SC_AudioManager.backgroundAudioSource.clip.name);
			audio.shouldRepeat = false;
			audio.SetSound(false);
			audio.SetSfx(false);
			GameObject.Find("SC_GuiManager").GetComponent<SC_GuiManager>().SetNotifications(true);

			// A new start (a fresh process: the flags at their defaults) reads the stored settings.
			SC_AudioManager.sound = SC_AudioManager.sfx = true;
			SC_GuiManager.notifications = false;
			Game.Start();
			Assert.False(SC_AudioManager.sound);
			Assert.False(SC_AudioManager.sfx);
			Assert.True(SC_GuiManager.notifications);
			Game.Tap("Btn_Buttons_Menu_MainMenu_GuestLogin");
			Assert.DoesNotContain(SC_AudioManager.audioSources, s => s.isPlaying);
		}
		finally
		{
			// Looked up again because audio is still null if the try stopped early; stored
			// settings outlive the test, so they are put back here.
			audio = GameObject.Find("SC_GuiManager").GetComponent<SC_AudioManager>();
			audio.SetSound(true);
			audio.SetSfx(true);
			GameObject.Find("SC_GuiManager").GetComponent<SC_GuiManager>().SetNotifications(false);
		}
	}

	[Fact]
	public void J19_BoardAppliesMovesAndEvaluatesPositions()
	{
		Board b = new Board(new Coin[6, 7], new List<int> { 0, 0, 0, 0, 0, 0, 5 });
		// The clone leaves b untouched; ApplyMove returns its board, so the calls chain.
		Board c = b.clone().ApplyMove(3, Coin.RedCoin).ApplyMove(6, Coin.RedCoin);
		Assert.Equal(Coin.RedCoin, c.getBoard()[5, 3]);
		// Column 6 already counted five coins, so this coin lands in row 0, the top.
		Assert.Equal(Coin.RedCoin, c.getBoard()[0, 6]);
		Assert.Equal(Coin.Default, b.getBoard()[5, 3]);
		Assert.False(c.SetValidMoves()[6]);
		Assert.True(b.GetValidMoves()[6]);
		c.ApplyMove(4, Coin.YellowCoin);
		// Red's score minus yellow's on c; swapping the colour flips the sign, and two reds
		// against one yellow leave red ahead.
		Assert.Equal(c.ScoreBoard(Coin.RedCoin) - c.ScoreBoard(Coin.YellowCoin), b.EvaluateBoards(c, Coin.RedCoin));
		Assert.Equal(-b.EvaluateBoards(c, Coin.RedCoin), b.EvaluateBoards(c, Coin.YellowCoin));
		Assert.True(b.EvaluateBoards(c, Coin.RedCoin) > 0);
	}

	[Fact]
	public void J21_DebugKeysMoneyAndRealMoneyLogin()
	{
		Game.GuestToLobby();
		Assert.Null(Player.Key("M"));
		Assert.Equal(5, Game.Constants.getTotalMoney);
		Assert.Equal(5, Game.Constants.getTotalRealMoney);
		Assert.False(Game.Shown("Btn_Buttons_RealMoney_Login"));
		Assert.Null(Player.Key("R"));
		Assert.True(Game.Shown("Btn_Buttons_RealMoney_Login"), Player.Screen());
	}
}
