// Rules the jobs rest on: wins, ties, the computer's choice, board scores, bets, chat window, form checks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Coin = DefinedVars.CoinColor;

public class RuleTests
{
	/// <summary>
	/// A board from six rows, top (row 0) first: '.' empty, 'Y' yellow, 'R' red. Also sets the
	/// engine's column counters to match.
	/// </summary>
	static Coin[,] Put(SC_ForInALine_GameEngine e, params string[] rows)
	{
		Coin[,] m = new Coin[6, 7];
		List<int> free = (List<int>)Game.Get(e, "freeSpotIndex");
		for (int c = 0; c < 7; c++)
		{
			free[c] = 0;
			for (int r = 0; r < 6; r++)
			{
				m[r, c] = rows[r][c] == 'Y' ? Coin.YellowCoin : rows[r][c] == 'R' ? Coin.RedCoin : Coin.Default;
				// Every coin in the column is counted, e.g. "Y......" in the bottom four rows
				// gives free[0] = 4.
				free[c] += m[r, c] == Coin.Default ? 0 : 1;
			}
		}
		Game.Set(e, "gameMatrix", m);
		return m;
	}

	static SC_ForInALine_GameEngine Yellow()
	{
		Game.Start();
		SC_ForInALine_GameEngine e = Game.Engine;
		// The tests read IsWin for yellow, the current colour.
		e.currentCoinColor = Coin.YellowCoin;
		return e;
	}

	[Fact]
	public void IsWinInAllFourDirectionsAndAcrossAGap()
	{
		SC_ForInALine_GameEngine e = Yellow();
		Put(e, ".......", ".......", "Y......", "Y......", "Y......", "Y......");
		Assert.True(e.IsWin(2, 0));
		// Both ends of the column's four report the win.
		Assert.True(e.IsWin(5, 0));
		Put(e, ".......", ".......", ".......", "Y......", "Y......", "Y......");
		Assert.False(e.IsWin(3, 0));
		Put(e, ".......", ".......", ".......", ".......", ".......", ".YYYY..");
		Assert.True(e.IsWin(5, 1));
		Assert.True(e.IsWin(5, 4));
		Put(e, ".......", ".......", ".......", ".......", ".......", "YYRY...");
		Assert.False(e.IsWin(5, 3));
		// Two short runs joined by the coin between them make five.
		Put(e, ".......", ".......", ".......", ".......", ".......", "YYYYY..");
		// A run of five counts too, checked from its middle coin.
		Assert.True(e.IsWin(5, 2));
		Put(e, ".......", ".......", ".Y.....", "..Y....", "...Y...", "....Y..");
		Assert.True(e.IsWin(2, 1));
		Assert.True(e.IsWin(4, 3));
		// A win records its four cells in winPosList.
		Assert.Equal(4, ((IList)Game.Get(e, "winPosList")).Count);
		Put(e, ".......", ".......", "...Y...", "..Y....", ".Y.....", "Y......");
		Assert.True(e.IsWin(5, 0));
		Assert.True(e.IsWin(3, 2));
		Put(e, ".......", ".......", "...R...", "..Y....", ".Y.....", "Y......");
		// The red at the top leaves only three yellows on this diagonal.
		Assert.False(e.IsWin(4, 1));
	}

	[Fact]
	public void TieOnlyWhenTheTopRowIsFull()
	{
		SC_ForInALine_GameEngine e = Yellow();
		// issue 9 slip 3: five coins in every column leaves a free cell in each: no tie.
		Put(e, ".......", "YRYRYRY", "YRYRYRY", "RYRYRYR", "YRYRYRY", "YRYRYRY");
		Assert.False(e.isTie());
		Put(e, "YRYRYR.", "YRYRYRY", "YRYRYRY", "RYRYRYR", "YRYRYRY", "YRYRYRY");
		// One free top cell is enough to rule out a tie.
		Assert.False(e.isTie());
		Put(e, "RYRYRYR", "YRYRYRY", "YRYRYRY", "RYRYRYR", "YRYRYRY", "YRYRYRY");
		Assert.True(e.isTie());
	}

	[Fact]
	public void ComputerTakesAWinElseBlocksAThree()
	{
		SC_ForInALine_GameEngine e = Yellow();
		Func<Coin[,], int> choose = m =>
		{
			int col = -1;
			// MakeMove is a coroutine: draining it with MoveNext runs it to the end in one call,
			// and the chosen column comes back through the callback.
			IEnumerator run = (IEnumerator)Game.Call(e, "MakeMove", m, Game.Get(e, "freeSpotIndex"), (Action<int>)(c => col = c));
			while (run.MoveNext())
			{
			}
			return col;
		};
		// The computer plays red in these boards: here red's bottom three is completed at 3 though
		// yellow could finish column 6.
		Assert.Equal(3, choose(Put(e, ".......", ".......", ".......", "......Y", "YY....Y", "RRR...Y")));
		// No red win exists, so the yellow three is blocked at 3.
		Assert.Equal(3, choose(Put(e, ".......", ".......", ".......", ".......", "R......", "YYY....")));
		// Red's column-6 three wins ahead of blocking yellow's row.
		Assert.Equal(6, choose(Put(e, ".......", ".......", ".......", "......R", "......R", "YYY...R")));
		// A win on the anti-diagonal whose top cell is in row 1.
		Assert.Equal(5, choose(Put(e, ".......", ".......", "....RR.", "...RYY.", "..RYRR.", ".YYRYY.")));
		// Three reds further along a column's diagonal, past its free cell, are no threat there: the
		// yellow three is blocked instead.
		Assert.Equal(6, choose(Put(e, ".......", "....R..", "...RY..", "..RYY.Y", "..RYR.Y", "..YRY.Y")));
		// Column 0 holds yellow in rows 3 to 5, so red blocks there.
		Assert.Equal(0, choose(Put(e, ".......", ".Y.....", ".R.....", "YY..R..", "YR.YYR.", "YY.RYYR")));
	}

	[Fact]
	public void BoardScoresLinesBlockedRunsAndFour()
	{
		Board b = new Board(new Coin[6, 7], new List<int> { 0, 0, 0, 0, 0, 0, 0 });
		// A single red in the centre column scores 7.
		Assert.Equal(7, b.clone().ApplyMove(3, Coin.RedCoin).ScoreBoard(Coin.RedCoin));
		b.ApplyMove(3, Coin.RedCoin).ApplyMove(4, Coin.RedCoin);
		Assert.Equal(32, b.ScoreBoard(Coin.RedCoin));
		b.ApplyMove(5, Coin.YellowCoin);
		// A yellow in column 5 cuts red's 32 to 21.
		Assert.Equal(21, b.ScoreBoard(Coin.RedCoin));
		Assert.Equal(6, b.ScoreBoard(Coin.YellowCoin));
		// EvaluateBoards here is 21 - 6 = 15.
		Assert.Equal(15, b.EvaluateBoards(b, Coin.RedCoin));
		// Four yellows in column 0 score 10000.
		Assert.Equal(10000, b.ApplyMove(0, Coin.YellowCoin).ApplyMove(0, Coin.YellowCoin).ApplyMove(0, Coin.YellowCoin)
			.ApplyMove(0, Coin.YellowCoin).ScoreBoard(Coin.YellowCoin));
		b.ApplyMove(0, Coin.RedCoin).ApplyMove(0, Coin.RedCoin);
		// Column 0 now holds six coins, four yellow and two red, so a seventh has no row and the
		// array access throws.
		Assert.Throws<IndexOutOfRangeException>(() => b.ApplyMove(0, Coin.RedCoin));
	}

	[Fact]
	public void RelevantBetsAndTheSlidersBetFollowTheBalance()
	{
		Game.Start();
		SC_ForInALine_GameEngine e = Game.Engine;
		Constants k = Game.Constants;
		// Each entry is a balance, the expected NumberOfRelevantBets and the bet at the slider's
		// far end: bets run 1, 5, 10, and no money gives -1 and no bet.
		foreach (int[] t in new[] { new[] { 0, -1, 0 }, new[] { 4, 0, 1 }, new[] { 5, 1, 5 }, new[] { 9, 1, 5 }, new[] { 100, 2, 10 } })
		{
			k.getTotalMoney = t[0];
			// Reset each pass so the bet asserted comes from this balance alone.
			k.CurrentRoomBet = 0;
			Assert.Equal(t[1], e.NumberOfRelevantBets());
			e.Btn_Buttons_Menu_JoinGame_MoneySlider(1f);
			Assert.Equal(t[2], k.CurrentRoomBet);
		}
		// The balance is still 100: 0.5 picks the middle bet, 5, and 0.49 already gives 1.
		e.Btn_Buttons_Menu_JoinGame_MoneySlider(0.5f);
		Assert.Equal(5, k.CurrentRoomBet);
		e.Btn_Buttons_Menu_JoinGame_MoneySlider(0.49f);
		Assert.Equal(1, k.CurrentRoomBet);
	}

	[Fact]
	public void ChatKeepsTheLastFourLines()
	{
		Game.Start();
		foreach (string line in new[] { "A", "B", "C", "D", "E", "F" })
		{
			Game.Engine.UpdateChat(line);
		}
		// Six lines go in and only the last four remain; the split accepts both CRLF and LF.
		Assert.Equal(new[] { "C", "D", "E", "F" }, Regex.Split(((SC_GuiManager)Game.Get(Game.Engine, "sc_GuiManager"))
			.unityObjects["Txt_Gui_ChatText"].GetComponent<SpriteText>().Text, "\r\n|\n"));
	}

	[Fact]
	public void ConstantsCheckEmailsAmountsAndCards()
	{
		Assert.True(Constants.IsValidEmail("jane.doe@mail.example.com"));
		// No local part, no dot in the domain, a space, empty or null all fail.
		Assert.All(new[] { "jane", "jane@mail", "jane doe@mail.com", "@mail.com", "", null }, m => Assert.False(Constants.IsValidEmail(m)));
		Assert.True(Constants.IsCorrectNumber("Amount_Text", "250"));
		// Only whole numbers above zero pass.
		Assert.All(new[] { "0", "-5", "2.5", "12a", "", null }, n => Assert.False(Constants.IsCorrectNumber("Amount_Text", n)));
		var card = new Dictionary<string, string> { { "CC_Number", "370000000000002" }, { "CC_CVC", "323" }, { "CC_Exp", "12/17" }, { "CC_FullName", "Jane Doe" } };
		Assert.True(Constants.CheckIfValid(card));
		try
		{
			// Each entry spoils one field of the valid card, so each failure comes from that field
			// alone.
			foreach (var bad in new Dictionary<string, string> { { "CC_Number", "3700 0000" }, { "CC_CVC", "32" }, { "CC_Exp", "13/17" }, { "CC_FullName", " " } })
			{
				var form = new Dictionary<string, string>(card);
				form[bad.Key] = bad.Value;
				// ErrorMessage is static: resetting it first shows that this call set the
				// card-failure code, and finally resets it afterwards.
				Game.Set(typeof(SC_ForInALine_GameEngine), "ErrorMessage", Constants.MessageCode.Default);
				Assert.False(Constants.CheckIfValid(form), bad.Key);
				Assert.Equal(Constants.MessageCode.NewCreditCardFailure, Game.Get(typeof(SC_ForInALine_GameEngine), "ErrorMessage"));
			}
		}
		finally
		{
			Game.Set(typeof(SC_ForInALine_GameEngine), "ErrorMessage", Constants.MessageCode.Default);
		}
	}
}
