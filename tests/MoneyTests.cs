using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class MoneyTests
{
	const string Tester = "tester@mail.example";

	static void ErrorBox(Constants.MessageCode code)
	{
		Game.Until(() => Game.Shown("ErrorMessageBox"));
		Assert.Equal(Constants.ErrorsMessages(code), Game.Text("ErrorMessage"));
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
		Assert.Equal(before, Game.VirtualBalance(id));
		int amount = ((VirtualCurrencyPack)StoreInfo.GetItemByItemId(SC_InAppPurchaseKit.Get50Pack())).CurrencyAmount;
		try
		{
			SoomlaStore.MarketAnswersPaid = true;
			Game.Tap("Tab_Buttons_Menu_InApp_Pack50K");
		}
		finally
		{
			SoomlaStore.MarketAnswersPaid = false;
		}
		Game.Until(() => Game.VirtualBalance(id) == before + amount);
	}

	[Fact]
	public void J12_RealMoneyRegisterLoginNewCardAndUnpaidCashIn()
	{
		Game.GuestToLobby();
		Game.Post("Service", "DeleteUser", "Email", Tester);
		Assert.Null(Player.Key("R"));
		Game.Tap("Btn_Buttons_RealMoney_Register");
		Game.Tap("Btn_Buttons_RealMoney_JoinTelneLia");
		Game.Until(() => Game.Shown("Tab_Buttons_Menu_Lobby"));
		Assert.Equal("0$", Game.Text("Txt_Gui_Lobby_MoneyBox"));
		Assert.Null(Player.Key("R"));
		Game.Tap("Btn_Buttons_RealMoney_Login");
		Game.Until(() => Game.Shown("Tab_Buttons_Menu_Lobby") && !Game.Shown("Tab_Buttons_LogInToDB"));
		Game.Tap("Btn_Buttons_Menu_Lobby_AddChips");
		Game.Tap("Btn_Buttons_RealMoney_AddCC_First");
		Game.Tap("Btn_Buttons_RealMoney_SubmitCC");
		Game.Until(() => Game.Shown("Tab_Buttons_RealMoney_CCPayment"));
		Game.Tap("CC1/CC_1");
		Game.Tap("Btn_Buttons_RealMoney_CashIn");
		ErrorBox(Constants.MessageCode.DepositeFailure);
	}

	[Fact]
	public void RealMoneyErrorBoxesOnWrongPasswordAndTakenEmail()
	{
		Game.GuestToLobby();
		Game.Post("Service", "DeleteUser", "Email", Tester);
		Game.Post("Service", "RegisterRealCurrencyUser", "Email", Tester, "Password", "other", "CurrencyAmount", "0");
		Assert.Null(Player.Key("R"));
		Game.Tap("Btn_Buttons_RealMoney_Login");
		ErrorBox(Constants.MessageCode.User_Not_Found);
		Game.Tap("Btn_Buttons_RealMoney_Register");
		Game.Tap("Btn_Buttons_RealMoney_JoinTelneLia");
		ErrorBox(Constants.MessageCode.User_Not_Found);
		Assert.True(Game.Shown("Tab_Buttons_LogInToDB"));
	}
}
