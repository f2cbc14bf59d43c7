/*
 * Drive the chip store and the real-money screens through taps and typing, then check what the
 * game shows and what the server holds. ErrorBox is the shared check: it waits for the message
 * box, compares its text with Constants.ErrorsMessages for the expected code, and waits for the
 * box to close before the test goes on. Fill, Register and NewCard chain taps and typing in screen
 * order, with Register opening the real-money panel by the R key first. A static flag or the
 * database kit's address changed by a test is put back in a finally block.
 */
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class MoneyTests
{
	/// <summary>
	/// Each real-money test deletes this account on the server first, so a run starts without it.
	/// </summary>
	const string Ann = "ann@mail.example";

	static void ErrorBox(Constants.MessageCode code)
	{
		Game.Until(() => Game.Shown("ErrorMessageBox"));
		Assert.Equal(Constants.ErrorsMessages(code), Game.Text("ErrorMessage"));
		// Waiting for the box to close as well lets the same code be checked twice in a row, as
		// J12 does.
		Game.Until(() => !Game.Shown("ErrorMessageBox"));
	}

	[Fact]
	public void J11_AddChipsUnpaidShowsTheErrorAndAPaidFiftyPackCreditsTheServer()
	{
		Game.GuestToLobby();
		string id = SystemInfo.deviceUniqueIdentifier;
		Game.Tap("Btn_Buttons_Menu_Lobby_AddChips");
		Assert.True(Game.Shown("Tab_Buttons_Menu_InApp"), Player.Screen());
		int before = Game.VirtualBalance(id);
		Game.Tap("Tab_Buttons_Menu_InApp_Pack50K");
		ErrorBox(Constants.MessageCode.SomethingWentWrongInYourPurchase);
		// An unpaid answer leaves the server balance where it was.
		Assert.Equal(before, Game.VirtualBalance(id));
		// The credit is read from the store's own pack item, so the check follows that pack's
		// configured amount.
		int amount = ((VirtualCurrencyPack)StoreInfo.GetItemByItemId(SC_InAppPurchaseKit.Get50Pack())).CurrencyAmount;
		try
		{
			// MarketAnswersPaid is static; finally turns it back off so later purchases stay
			// unpaid.
			SoomlaStore.MarketAnswersPaid = true;
			Game.Tap("Tab_Buttons_Menu_InApp_Pack50K");
		}
		finally
		{
			SoomlaStore.MarketAnswersPaid = false;
		}
		Game.Until(() => Game.VirtualBalance(id) == before + amount);
	}

	static void Fill(string field, string text)
	{
		Game.Tap(field);
		Assert.Null(Player.Type(text));
	}

	static void Register(string email, string password, string rePassword)
	{
		Assert.Null(Player.Key("R"));
		Fill("Btn_Buttons_RealMoney_Email", email);
		Fill("Btn_Buttons_RealMoney_Password", password);
		Game.Tap("Btn_Buttons_RealMoney_Register");
		Fill("Btn_Buttons_RealMoney_RePassword", rePassword);
	}

	static void NewCard(string number, string exp)
	{
		Fill("Btn_Buttons_RealMoney_NewCC_CCNumber", number);
		Fill("Btn_Buttons_RealMoney_NewCC_CCExp", exp);
		Fill("Btn_Buttons_RealMoney_NewCC_CC_CVC", "123");
		Fill("Btn_Buttons_RealMoney_NewCC_FullName", "Ann Lee");
		Game.Tap("Btn_Buttons_RealMoney_SubmitCC");
	}

	[Fact]
	public void J12_RealMoneyRegisterLoginNewCardAndUnpaidCashIn()
	{
		Game.GuestToLobby();
		Game.Post("Service", "DeleteUser", "Email", Ann);
		Register(Ann, "s3cret", "s3cret");
		Game.Tap("Btn_Buttons_RealMoney_JoinTelneLia");
		Game.Until(() => Game.Shown("Tab_Buttons_Menu_Lobby"));
		Assert.Equal("0$", Game.Text("Txt_Gui_Lobby_MoneyBox"));
		Assert.Equal("True", Game.Ask("Service", "LoginEmail", "Email", Ann, "Password", "s3cret").GetProperty("LoginEmail").GetString());
		Assert.Null(Player.Key("R"));
		Game.Tap("Btn_Buttons_RealMoney_Login");
		Game.Until(() => Game.Shown("Tab_Buttons_Menu_Lobby") && !Game.Shown("Tab_Buttons_LogInToDB"));
		Game.Tap("Btn_Buttons_Menu_Lobby_AddChips");
		Game.Tap("Btn_Buttons_RealMoney_AddCC_First");
		Assert.Equal(Ann, Game.Text("CC_Email"));
		NewCard("4111111111111111", "12/29");
		Game.Until(() => Game.Shown("Tab_Buttons_RealMoney_CCPayment"));
		// Only the last four digits of the card number are shown.
		Assert.Equal("¨¨¨¨1111", Game.Text("CC1/CC_Number"));
		Game.Tap("Btn_Buttons_RealMoney_AddCC");
		NewCard("5500000000000004", "01/30");
		Game.Until(() => Game.Shown("Tab_Buttons_RealMoney_CCPayment") && Game.Shown("CC2"));
		// Adding a card leaves the first entry unchanged and lists the new card as CC2.
		Assert.Equal("¨¨¨¨1111", Game.Text("CC1/CC_Number"));
		Assert.Equal("¨¨¨¨0004", Game.Text("CC2/CC_Number"));
		Game.Tap("CC2/CC_2");
		Fill("Btn_Buttons_RealMoney_Amount", "25");
		Game.Tap("Btn_Buttons_RealMoney_CashIn");
		ErrorBox(Constants.MessageCode.DepositeFailure);
		// With the server out of reach the deposit still reports its failure.
		object kit = Game.Get(Game.Engine, "sc_DataBaseKit"), address = Game.Get(kit, "address");
		try
		{
			// The old address is restored in finally whatever the tap does.
			Game.Set(kit, "address", "http://127.0.0.1:9/");
			Game.Tap("Btn_Buttons_RealMoney_CashIn");
			ErrorBox(Constants.MessageCode.DepositeFailure);
		}
		finally
		{
			Game.Set(kit, "address", address);
		}
	}

	[Fact]
	public void RealMoneyErrorBoxesForTypedDetailsCardAndAmount()
	{
		Game.GuestToLobby();
		Game.Post("Service", "DeleteUser", "Email", Ann);
		// The account already exists with a balance of 0, so joining with it fails while logging
		// in works.
		Game.Post("Service", "RegisterRealCurrencyUser", "Email", Ann, "Password", "s3cret", "CurrencyAmount", "0");
		Assert.Null(Player.Key("R"));
		Game.Tap("Btn_Buttons_RealMoney_Login");
		// Login with nothing typed reports the missing email first.
		ErrorBox(Constants.MessageCode.Email_Missing);
		Register(Ann, "s3cret", "s3cretX");
		Game.Tap("Btn_Buttons_RealMoney_JoinTelneLia");
		ErrorBox(Constants.MessageCode.Password_Missmatch);
		Fill("Btn_Buttons_RealMoney_RePassword", "s3cret");
		Game.Tap("Btn_Buttons_RealMoney_JoinTelneLia");
		// The join path refuses an email that is already registered, with User_Not_Found.
		ErrorBox(Constants.MessageCode.User_Not_Found);
		Assert.Null(Player.Key("R"));
		Fill("Btn_Buttons_RealMoney_Password", "wrong");
		Game.Tap("Btn_Buttons_RealMoney_Login");
		ErrorBox(Constants.MessageCode.User_Not_Found);
		Fill("Btn_Buttons_RealMoney_Password", "s3cret");
		Game.Tap("Btn_Buttons_RealMoney_Login");
		Game.Until(() => Game.Shown("Tab_Buttons_Menu_Lobby") && !Game.Shown("Tab_Buttons_LogInToDB"));
		Game.Tap("Btn_Buttons_Menu_Lobby_AddChips");
		Game.Tap("Btn_Buttons_RealMoney_AddCC_First");
		NewCard("4111", "12/29");
		ErrorBox(Constants.MessageCode.NewCreditCardFailure);
		Fill("Btn_Buttons_RealMoney_NewCC_CCNumber", "4111111111111111");
		Game.Tap("Btn_Buttons_RealMoney_SubmitCC");
		Game.Until(() => Game.Shown("Tab_Buttons_RealMoney_CCPayment"));
		Game.Tap("Btn_Buttons_RealMoney_CashIn");
		ErrorBox(Constants.MessageCode.AmountIncorrect);
		Fill("Btn_Buttons_RealMoney_Amount", "25");
		Game.Tap("Btn_Buttons_RealMoney_CashIn");
		// Amount checks come before the card: an empty amount fails as AmountIncorrect, and only a
		// valid one reaches the missing card selection.
		ErrorBox(Constants.MessageCode.SelectCreditCardProccess);
		Game.Tap("CC1/CC_1");
		Fill("Btn_Buttons_RealMoney_Amount", "0");
		Game.Tap("Btn_Buttons_RealMoney_CashIn");
		// 0 is refused as an amount even with a card chosen.
		ErrorBox(Constants.MessageCode.AmountIncorrect);
	}
}
