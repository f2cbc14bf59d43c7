/*
 * Xunit tests check that starting the game shows the main menu but not the lobby, and that a guest
 * login shows the balance fetched for this device's identifier.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void J1_StartShowsTheMainMenuWithItsButtonsWired()
	{
		Game.Start();
		// Player.Screen() is the message xunit reports if this assertion fails.
		Assert.True(Game.Shown("Btn_Buttons_Menu_MainMenu_GuestLogin"), Player.Screen());
		Assert.False(Game.Shown("Tab_Buttons_Menu_Lobby"));
		Assert.NotNull(Game.Engine.GetComponent<SC_ForInALine_GameEngine>());
	}

	[Fact]
	public void J2_GuestLoginReachesTheLobbyWithTheServersBalance()
	{
		Game.GuestToLobby();
		int balance = Game.VirtualBalance(SystemInfo.deviceUniqueIdentifier);
		// The balance must be followed by a dollar sign, so 250 must read "250$".
		Assert.Equal(balance + "$", Game.Text("Txt_Gui_Lobby_MoneyBox"));
		Assert.NotEqual("Guest", Game.Constants.UserPWD);
	}
}
