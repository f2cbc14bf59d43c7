/*
 * Runs the screen-level flow of a networked four-in-a-row game. It starts a match after a short
 * delay, resets the board, keeps the visible GUI panels in step with CurrentStateMachine, sends
 * sign-in and currency calls to sc_DataBaseKit by user type, and handles replies from the
 * database, credit-card and login callbacks. Almost every method works by setting
 * CurrentStateMachine and switching objects in sc_GuiManager.unityObjects, which are looked up by
 * string name; CheckState then hides panels whose state is no longer current. Errors follow one
 * path: set ErrorMessage, start ShowMsgBox, and let CheckState show or hide ErrorMessageBox from
 * that value. Text typed into forms is kept in realMoney_UserDetails, which later calls read by
 * key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public partial class SC_ForInALine_GameEngine : MonoBehaviour
{
    #region Game Data Methods

    #region OnGameStarted
    /// <summary>
    /// Coroutine that opens a match. It waits two seconds, switches to the OnGame state, resets the
    /// game and shows the game panels. It hides every menu, end-game and result panel, fills in
    /// names and pictures unless this is a rematch, and then decides whose turn it is.
    /// isGameStarted becomes true only once all of this has run.
    /// </summary>
    private IEnumerator onGameStartedEnumerator(string sender, string roomId, string nextTurn)
    {
        yield return new WaitForSeconds(2); //deley for animation
        // CheckState hides Tab_Gui_Game and Tab_Buttons_Game whenever the state is not OnGame and
        // the end-game menu is closed, so the state must be OnGame before these panels are shown.
        CurrentStateMachine = stateMachine.OnGame;

        sc_GuiManager.unityObjects["Tab_Gui_Game"].SetActive(true);

        // The board and bet display are reset before the panels below are filled. onEndGameMenu is
        // then cleared, so CheckState's game-panel branch depends only on the state again.
        RestartGame();
        UpdateAfterBet();
        
        // Close end game menu
        onEndGameMenu = false;

        // Active player box textures
        sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerBox"].SetActive(true);
        sc_GuiManager.unityObjects["Tex_Gui_RightPlayerBox"].SetActive(true);

        // Writing waging money
        sc_GuiManager.unityObjects["Txt_LeftPlayerBox"].GetComponent<SpriteText>().Text = getConstant().CurrentRoomBet + "$";
        // Both boxes show the same stake followed by a dollar sign. For example, a CurrentRoomBet
        // of 50 makes each box read "50$".
        sc_GuiManager.unityObjects["Txt_RightPlayerBox"].GetComponent<SpriteText>().Text = getConstant().CurrentRoomBet + "$";

        // Deactive loading
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);

        // Back buttons and end-game panels can still be visible from the join screen or from an
        // earlier match, so they are hidden here.
        sc_GuiManager.unityObjects["Btn_Buttons_JoinGame_Back"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Back"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_EndGame"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_EndGame"].SetActive(false);

        // A result panel from the previous match would otherwise stay on screen during a rematch.
        sc_GuiManager.unityObjects["Tab_Buttons_Game_Lose"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_Game_Tie"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_Game_Win"].SetActive(false);

        sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(false);
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);

        // Only the renderer is switched off. The draw-line object itself stays active.
        sc_GuiManager.unityObjects["Tex_Gui_DrawLine"].GetComponent<Renderer>().enabled = false;
        Debug.Log("hey im here on gameStarted");
        Debug.Log("TotalMoney: " + getConstant().getTotalVirtualMoney + " gamble amount is : " + getConstant().CurrentRoomBet + "Total in pot " + TotalPotForRoom);
        sc_GuiManager.unityObjects["Tab_Buttons_Game"].SetActive(true);
        // Change the turn move to the buttons if your turn

        //fill in my and opponents user names
        if (String.IsNullOrEmpty(getConstant().Opponent))
        {
            // When Opponent is still empty, the name taken from App42opponent is used instead.
            getConstant().Opponent = getConstant().App42opponent;
        }
        // On a rematch, the names and pictures from the previous match are left as they are.
        if (!isRematch)
        {

            // The host shows itself on the left and the opponent on the right. The non-host uses
            // the mirrored layout, so both clients show the host on the left side.
            if (getConstant().IsHost)
            {
                // Facebook users show their own userInfo.userName, and guests show "Me(Guest)".
                // With any other user type, the own-name text keeps whatever it already held.
                if (userType == Constants.UserType.Facebook)
                {
                    sc_GuiManager.unityObjects["Txt_LeftUserName"].GetComponent<SpriteText>().Text =
                        userInfo.userName;

                }
                else if (userType == Constants.UserType.Guest)
                {
                    sc_GuiManager.unityObjects["Txt_LeftUserName"].GetComponent<SpriteText>().Text = "Me(Guest)";
                }

                sc_GuiManager.unityObjects["Txt_RightUserName"].GetComponent<SpriteText>().Text =
                    getConstant().Opponent;

                //fill in my and opponents profile pictures

                sc_GuiManager.unityObjects["Gui_LeftProfileTexture"].gameObject.GetComponent<Renderer>().material.mainTexture =
                         profilePicture;
                // profilePicture is this user's picture and OpponentPicture is the other player's.
                // They go into the same sides as the names above.
                sc_GuiManager.unityObjects["Gui_RightProfileTexture"].gameObject.GetComponent<Renderer>().material.mainTexture =
                           OpponentPicture;
            }

            else
            {
                if (userType == Constants.UserType.Facebook)
                {
                    sc_GuiManager.unityObjects["Txt_RightUserName"].GetComponent<SpriteText>().Text =
                        userInfo.userName;


                }
                else if (userType == Constants.UserType.Guest)
                {
                    sc_GuiManager.unityObjects["Txt_RightUserName"].GetComponent<SpriteText>().Text = "Me(Guest)";
                }
                // The non-host's own picture goes on the right, matching its own name set just
                // above.
                sc_GuiManager.unityObjects["Gui_RightProfileTexture"].gameObject.GetComponent<Renderer>().material.mainTexture =
                        profilePicture;
                sc_GuiManager.unityObjects["Txt_LeftUserName"].GetComponent<SpriteText>().Text =
              getConstant().Opponent;
                //fill in my and opponents profile pictures

                sc_GuiManager.unityObjects["Gui_LeftProfileTexture"].gameObject.GetComponent<Renderer>().material.mainTexture =
                         OpponentPicture;
            }
        }




        // There are four cases. If this user is nextTurn and IsClientFirst is true,
        // ChangeTurn(false,true,true,false) runs. If this user is nextTurn and IsClientFirst is
        // false, a "You Start" move is sent and ChangeTurn(false,false,false,true) runs. If this
        // user is not nextTurn and IsClientFirst is false, the same
        // ChangeTurn(false,false,false,true) runs. If this user is not nextTurn and IsClientFirst
        // is true, ChangeTurn is not called here.
        if (getConstant().UserName.Equals(nextTurn))
        {
            if (getConstant().IsClientFirst)
            {
                ChangeTurn(false, true, true, false);

            }
            else
            {
                Debug.Log("Creator should not start " + getConstant().UserName + " next turn : " + nextTurn);
                LastMessage = "You Start";
                // The text is stored in LastMessage as well as being sent through sendMove.
                sc_AppWarpKit.sendMove(LastMessage);

                ChangeTurn(false, false, false, true);


            }




        }
        else if (!getConstant().IsClientFirst)
        {
            ChangeTurn(false, false, false, true);

        }



        // The chat line is shown and emptied so that text from a previous match does not carry
        // over.
        sc_GuiManager.unityObjects["Txt_Gui_ChatText"].SetActive(true);

        sc_GuiManager.unityObjects["Txt_Gui_ChatText"].GetComponent<SpriteText>().Text = String.Empty;

        isGameStarted = true;
    }
    #endregion

    #region OnGameStopped
    /// <summary>
    /// Only logs the event. No state or GUI changes here.
    /// </summary>
    public void OnGameStopped(string sender, string roomId)
    {
        Debug.Log("onGameStopped , sender is : " + sender + " RoomID is : " + roomId);
    }
    #endregion

    #region WaitForUserAnimation
    /// <summary>
    /// The waiting back button and the loading image always switch together: true shows both and
    /// false hides both.
    /// </summary>
    public void WaitForUserAnimation(bool state)
    {
        sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(state);
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(state);
    }
    #endregion

    #region CleanGameBoard
    /// <summary>
    /// Resets the board. It destroys every object tagged "Coins", sets freeSpotIndex to seven zeros
    /// (one per column) and fills gameMatrix with Default. Unity defers Destroy until the end of
    /// the frame, so the coins can still be found by tag until then.
    /// </summary>
    public void CleanGameBoard()
    {
        GameObject[] allCoins = GameObject.FindGameObjectsWithTag("Coins");
        foreach (GameObject go in allCoins)
        {
            Destroy(go);
        }
        // The list is cleared before the seven zeros are added, so it always ends with exactly
        // seven entries and never keeps values from the last match.
        freeSpotIndex.Clear();
        for (int i = 0; i < 7; i++)
        {
            freeSpotIndex.Add(0);
        }
        // The board is 6 rows by 7 columns, indexed [row, column]. The column count matches the
        // seven freeSpotIndex entries.
        gameMatrix = new DefinedVars.CoinColor[6, 7] { 
            {DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default},
{DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default},
{DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default},
{DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default},									  
{DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default},
{DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default,DefinedVars.CoinColor.Default}
        };

    }
    #endregion
    #endregion

    #region CheckState
    /// <summary>
    /// Hides panels left over from earlier states and updates per-user-type extras. The first check
    /// always runs. The checks from the money menu through GameRequest, plus the guest check, form
    /// one else-if chain, so at most one of them acts per call; several stale panels therefore take
    /// several calls to clear. The Facebook block and the request-status block after the chain run
    /// on every call.
    /// </summary>
    public void CheckState()
    {
        if (CurrentStateMachine != stateMachine.MainMenu && sc_GuiManager.unityObjects["Tab_Buttons_Menu_MainMenu"].activeSelf)
        {
            sc_GuiManager.unityObjects["Tab_Buttons_Menu_MainMenu"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_Menu_MainMenu"].SetActive(false);
        }
        // Head of the else-if chain. If any of the four money-related button tabs is active
        // outside the Money state, all seven money, login, card-payment and in-app objects are
        // hidden together.
        if (CurrentStateMachine != stateMachine.Money && (sc_GuiManager.unityObjects["Tab_Buttons_MoneyMenu"].activeSelf || sc_GuiManager.unityObjects["Tab_Buttons_LogInToDB"].activeSelf || sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_CCPayment"].activeSelf || sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp"].activeSelf))
        {
            sc_GuiManager.unityObjects["Tab_Buttons_MoneyMenu"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_MoneyMenu"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Buttons_LogInToDB"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_CCPayment"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_CCPaymentWin"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_Menu_InApp"].SetActive(false);
        }
        else if (CurrentStateMachine != stateMachine.Lobby && sc_GuiManager.unityObjects["Tab_Buttons_Menu_Lobby"].activeSelf && !onCredit)
        {
            sc_GuiManager.unityObjects["Tab_Gui_Menu_Lobby"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Buttons_Menu_Lobby"].SetActive(false);
        }
        else if (CurrentStateMachine != stateMachine.OnCredit
                 && sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_CreditTex"].activeSelf)
        {
            sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_CreditTex"].SetActive(false);
        }
        else if (CurrentStateMachine != stateMachine.JoinGame
                 && sc_GuiManager.unityObjects["Tab_Buttons_Menu_JoinGame"].activeSelf)
        {
            sc_GuiManager.unityObjects["Tab_Buttons_Menu_JoinGame"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_Menu_JoinGame"].SetActive(false);
            sc_GuiManager.unityObjects["Btn_Buttons_JoinGame_Back"].SetActive(false);
        }
        else if (CurrentStateMachine != stateMachine.OnGame && sc_GuiManager.unityObjects["Tab_Buttons_Game"].activeSelf && !onEndGameMenu)
        {
            sc_GuiManager.unityObjects["Tab_Gui_Game"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Buttons_Game"].SetActive(false);
        }
        else if (CurrentStateMachine != stateMachine.EndGameMenu && sc_GuiManager.unityObjects["Tab_Buttons_EndGame"].activeSelf)
        {
            sc_GuiManager.unityObjects["Tab_Buttons_EndGame"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_EndGame"].SetActive(false);
        }
        else if (ErrorMessage != Constants.MessageCode.Default && !sc_GuiManager.unityObjects["ErrorMessageBox"].activeSelf)
        {
            sc_GuiManager.unityObjects["ErrorMessageBox"].SetActive(true);
            sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
        }
        else if (ErrorMessage == Constants.MessageCode.Default && sc_GuiManager.unityObjects["ErrorMessageBox"].activeSelf)
        {
            sc_GuiManager.unityObjects["ErrorMessageBox"].SetActive(false);
            sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
        }
        else if (CurrentStateMachine != stateMachine.Facebook && sc_GuiManager.unityObjects["Tab_Buttons_Menu_Facebook"].activeSelf)
        {
            sc_GuiManager.unityObjects["Tab_Buttons_Menu_Facebook"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_Menu_Facebook"].SetActive(false);
        }
        else if (CurrentStateMachine != stateMachine.GameRequest && sc_GuiManager.unityObjects["Tab_Buttons_GameRequest"].activeSelf)
        {
            sc_GuiManager.unityObjects["Tab_Buttons_GameRequest"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_GameRequest"].SetActive(false);
        }
        else if (userType == Constants.UserType.Guest) //user Choice in the menu is set to guest
        {
            if (CurrentStateMachine == stateMachine.JoinGame)
            {
                sc_GuiManager.unityObjects["Tab_Gui_Menu_JoinGame_MessageBox"].SetActive(false);
                sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_MessageCenter"].SetActive(false);

            }
            if (CurrentStateMachine == stateMachine.Lobby)
            {
                sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_MessageCenter"].SetActive(false);
                sc_GuiManager.unityObjects["Tab_Gui_Menu_Lobby_MessageBox"].SetActive(false);
            }
        }

        // Runs on every call, outside the chain, so Facebook users always get the message center
        // back in the lobby and join screens.
        if (userType == Constants.UserType.Facebook)
        {
            if (CurrentStateMachine == stateMachine.Lobby)
            {
                sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_MessageCenter"].SetActive(true);
                sc_GuiManager.unityObjects["Tab_Gui_Menu_Lobby_MessageBox"].SetActive(true);
            }
            if (CurrentStateMachine == stateMachine.JoinGame)
            {
                sc_GuiManager.unityObjects["Tab_Gui_Menu_JoinGame_MessageBox"].SetActive(true);
                sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_MessageCenter"].SetActive(true);
            }

            if (CurrentStateMachine == stateMachine.JoinGame || CurrentStateMachine == stateMachine.Lobby)
            {
                // pullPerformed limits the live lobby fetch to one per lobby entry. GoToLobby sets
                // it back to false, so each new entry fetches once.
                if (!pullPerformed)
                {
                    sc_AppWarpKit.GetLiveLobbyInfo();
                    pullPerformed = true;
                    UserWasInvited = false;
                }
            }
        }
        // Item i in sl_MessageCenter_List is matched to FBRequestsToPlay[i] by index. Only
        // requests from users online on App42 get the "Online" animation; other items are left
        // unchanged.
        if (CurrentStateMachine == stateMachine.Facebook && fbWinState == SC_GuiManager.FBWinState.Recieved)
        {
            for (int i = 0; i < FBRequestsToPlay.Count; i++)
            {
                if (FBRequestsToPlay[i].IsOnlineOnApp42)
                {
                    sl_MessageCenter_List.GetItem(i).gameObject.transform.FindChild("PlayerStatus").GetComponent<PackedSprite>().PlayAnim("Online");

                }
            }
        }
    }
    #endregion

    #region SetDifferentFields
    /// <summary>
    /// Stores the typed text under the name of the current keyboardState, then copies it into that
    /// field's text object. For example, state Email stores under "Email", the key
    /// UpdateUserCurrency reads. State CC_Exp stores under "CC_Exp" but writes to the object named
    /// "CC_Expired".
    /// </summary>
    public void SetDifferentFields(string msg)
    {
        // Dictionary.Add throws on a key that already exists, so a field that is typed again is
        // overwritten through the indexer instead.
        if (realMoney_UserDetails.ContainsKey(keyboardState.ToString()))
        {
            realMoney_UserDetails[keyboardState.ToString()] = msg;
        }
        else
        {
            realMoney_UserDetails.Add(keyboardState.ToString(), msg);
        }
        Debug.Log("SetDifferentFields:  keyboardState: " + keyboardState);
        switch (keyboardState)
        {
            case DefinedVars.KeboardState.Email:
                {
                    sc_GuiManager.unityObjects["Email_Text"].GetComponent<SpriteText>().Text = msg;
                    break;
                }
            case DefinedVars.KeboardState.Password:
                {
                    sc_GuiManager.unityObjects["Password_Text"].GetComponent<SpriteText>().Text = msg;
                    break;
                }
            case DefinedVars.KeboardState.RePassword:
                {
                    sc_GuiManager.unityObjects["RePassword_Text"].GetComponent<SpriteText>().Text = msg;
                    break;
                }
            case DefinedVars.KeboardState.Amount:
                {
                    sc_GuiManager.unityObjects["Amount_Text"].GetComponent<SpriteText>().Text = msg;
                    break;
                }
            case DefinedVars.KeboardState.Coupon:
                {
                    sc_GuiManager.unityObjects["Coupon_Text"].GetComponent<SpriteText>().Text = msg;
                    break;
                }
            case DefinedVars.KeboardState.CC_Number:
                {
                    sc_GuiManager.unityObjects["CC_Number"].GetComponent<SpriteText>().Text = msg;
                    break;
                }
            case DefinedVars.KeboardState.CC_Exp:
                {
                    sc_GuiManager.unityObjects["CC_Expired"].GetComponent<SpriteText>().Text = msg;
                    break;
                }
            case DefinedVars.KeboardState.CC_CVC:
                {
                    sc_GuiManager.unityObjects["CC_CVC"].GetComponent<SpriteText>().Text = msg;
                    break;
                }
            case DefinedVars.KeboardState.CC_FullName:
                {
                    sc_GuiManager.unityObjects["CC_FullName"].GetComponent<SpriteText>().Text = msg;
                    break;
                }
            case DefinedVars.KeboardState.CC_Email:
                {
                    sc_GuiManager.unityObjects["CC_Email"].GetComponent<SpriteText>().Text = msg;
                    break;
                }
            // Any other keyboard state is still stored in the dictionary above, but no text object
            // is updated.
            default:
                {
                    break;
                }
        }
    }
    #endregion

    #region DataBaseKit
    public void CheckIfUserRegistered()
    {

        // Registration is checked by the device identifier, whatever the user type.
        sc_DataBaseKit.CheckIfUserRegistered(userInfo.deviceUniqueIdentifier);
    }

    public void SignUpGuest()
    {
        // These are the same arguments OnSignToServer uses when it retries sign-up for a guest.
        sc_DataBaseKit.SignUp("Connect4Friends", SystemInfo.deviceUniqueIdentifier,
            100, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0);
    }
    public void DeleteUser()
    {
        // Sends a fixed literal, not a value taken from the current user.
        sc_DataBaseKit.DeleteUser("player@mail.example");
    }

    /// <summary>
    /// Chooses which account to update. With virtual currency, guests are identified by device
    /// identifier and Facebook users by email. With real currency, both user types use the "Email"
    /// entry in realMoney_UserDetails, which must already be set, or the indexer throws
    /// KeyNotFoundException. Any other user type sends nothing.
    /// </summary>
    public void UpdateUserCurrency(int _Currency, SC_DataBaseKit.CurrencyAction _Action)
    {
        if (userType == Constants.UserType.Guest)
        {
            //if moneyState is virtual Currency
            if (MoneyState == Constants.moneyState.VirtualCurrency)
            {
                sc_DataBaseKit.UpdateUserCurrency(userInfo.deviceUniqueIdentifier, _Currency, _Action);
            }

            else
            {
                if (GameOver) // if GameOver is true the gameWinner pays the Facilitation fee
                {

                    sc_DataBaseKit.UpdateUserRealCurrency(realMoney_UserDetails["Email"], _Currency, _Action, getConstant().GameName, getConstant().GameID, getConstant().OpponentEmail);

                }
                else
                {
                    // Before the game is over, the opponent field is sent empty.
                    sc_DataBaseKit.UpdateUserRealCurrency(realMoney_UserDetails["Email"], _Currency, _Action, getConstant().GameName, getConstant().GameID, String.Empty);

                }
            }

        }
        else if (userType == Constants.UserType.Facebook)
        {
            //if moneyState is virtual Currency
            if (MoneyState == Constants.moneyState.VirtualCurrency)
            {
                sc_DataBaseKit.UpdateUserCurrency(userInfo.email, _Currency, _Action);
            }

            else
            {
                if (GameOver) // if GameOver is true the gameWinner pays the Facilitation fee
                {

                    sc_DataBaseKit.UpdateUserRealCurrency(realMoney_UserDetails["Email"], _Currency, _Action, getConstant().GameName, getConstant().GameID, getConstant().OpponentEmail);

                }
                else
                {
                    sc_DataBaseKit.UpdateUserRealCurrency(realMoney_UserDetails["Email"], _Currency, _Action, getConstant().GameName, getConstant().GameID, String.Empty);

                }
            }
        }
    }

    /// <summary>
    /// The account is identified in the same way as the virtual-currency path of
    /// UpdateUserCurrency: device identifier for guests, email for Facebook users.
    /// </summary>
    public void CheckIfHaveCurrrency(int _Currency)
    {
        if (userType == Constants.UserType.Guest)
        {
            sc_DataBaseKit.CheckIfHaveCurrrency(userInfo.deviceUniqueIdentifier, _Currency);
        }
        else if (userType == Constants.UserType.Facebook)
        {
            sc_DataBaseKit.CheckIfHaveCurrrency(userInfo.email, _Currency);
        }
    }

    /// <summary>
    /// Uses the same guest/Facebook identifier choice as CheckIfHaveCurrrency.
    /// </summary>
    public void ReturnCurrencyAmount()
    {
        if (userType == Constants.UserType.Guest)
        {
            sc_DataBaseKit.ReturnCurrencyAmount(userInfo.deviceUniqueIdentifier);
        }
        else if (userType == Constants.UserType.Facebook)
        {
            sc_DataBaseKit.ReturnCurrencyAmount(userInfo.email);
        }
    }


    /// <summary>
    /// Handles the sign-in reply. The whole reply is ignored while BackPressed is true. On success
    /// it loads both balances and continues by user type. On failure it retries sign-up a limited
    /// number of times before showing an error and going back to the main menu.
    /// </summary>
    public void OnSignToServer(bool _IsLogged, string _Reply)
    {
        Debug.Log("FBbackkpress: " + BackPressed + " " + _IsLogged + " " + _Reply + "getConstant().UserName: " + getConstant().UserName + "virtual : " + getConstant().getTotalVirtualMoney);
        if (BackPressed == false)
        {
            if (_IsLogged)
            {
                Attempts_Counter = 0;
                // The (string) casts require both balances to arrive as JSON strings. MiniJSON
                // turns bare numbers into long or double, and the casts below would fail on those.
                // For example, "CurrentVirtualCurrency":"250" gives 250.
                Dictionary<string, object> dic = Json.Deserialize(_Reply) as Dictionary<string, object>;
                getConstant().getTotalVirtualMoney = int.Parse((string)dic["CurrentVirtualCurrency"]);
                getConstant().getTotalRealMoney = int.Parse((string)dic["CurrentRealCurrency"]);
                Debug.Log("virtual : " + getConstant().getTotalVirtualMoney);
                Debug.Log("Real : " + getConstant().getTotalRealMoney);

                isWaiting = false;
                inMainMenu = false;
                // Facebook users go on to connect to AppWarp under their UserName. Guests go
                // straight to the virtual-money flow.
                if (userType == Constants.UserType.Facebook)
                {
                    sc_AppWarpKit.connectToAppWarp(getConstant().UserName);
                }
                else if (userType == Constants.UserType.Guest)
                {
                    Btn_Buttons_MoneyMenu_VirtualMoney();
                }
            }
            else  //Failed to login
            {
                // The post-increment compares the old value. With counts 0, 1 and 2 a sign-up is
                // retried, leaving the counter at 3. The next failure takes the error path. The
                // counter goes back to 0 on a successful sign-in and in GoToLobby.
                if (Attempts_Counter++ < 3)
                {
                    if (userType == Constants.UserType.Facebook)
                    {
                        sc_DataBaseKit.SignUp("Connect4Friends", userInfo.email, 100, SC_NotificationKit.GetDeviceToken(),
                            userInfo.facebookId, userInfo.userName, userInfo.firstName, userInfo.lastName, userInfo.pictureUrl, 0);
                    }
                    else if (userType == Constants.UserType.Guest)
                    {
                        sc_DataBaseKit.SignUp("Connect4Friends", SystemInfo.deviceUniqueIdentifier, 100, string.Empty,
                            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0);
                    }
                }
                else
                {
                    // The round trip through int gives back the same CheckServerConnection code.
                    // ErrorMessage is set before ShowMsgBox starts because the coroutine reads its
                    // text from that field.
                    int CheckServerConnection = (int)Constants.MessageCode.CheckServerConnection;
                    ErrorMessage = (Constants.MessageCode)CheckServerConnection;

                    StartCoroutine(ShowMsgBox((Constants.MessageCode)CheckServerConnection));
                    GoToMainMenu();

                }


            }

        }

    }
    #endregion

    #region DeployGameMenu
    /// <summary>
    /// Setting the state to Money keeps CheckState from hiding the money panels shown here. Both
    /// the money-menu and lobby name texts get UserName; GoToLobby later overwrites the lobby text
    /// with userInfo.userName for Facebook users.
    /// </summary>
    public void GoToMoneyMenu()
    {
        CurrentStateMachine = stateMachine.Money;
        // regular money transformation caption
        sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Buttons_MoneyMenu"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_MoneyMenu"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(false);
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
        sc_GuiManager.unityObjects["Gui_MoneyMenu_UserNameTxt"].GetComponent<SpriteText>().Text = getConstant().UserName;
        sc_GuiManager.unityObjects["Gui_Lobby_UserNameTxt"].GetComponent<SpriteText>().Text = getConstant().UserName;
        sc_GuiManager.unityObjects["Gui_MoneyMenu_ProfileTexture"].gameObject.GetComponent<Renderer>().material.mainTexture =
            profilePicture;

    }

    /// <summary>
    /// Enters the lobby. It turns bot play off, joins the AppWarp lobby only for Facebook users who
    /// are not already in it, and resets the retry counter and pullPerformed so CheckState fetches
    /// live lobby info again. It also clears ErrorMessage, so any open error box hides on the next
    /// CheckState.
    /// </summary>
    public void GoToLobby()
    {
        inLobbyMenu = true;
        startBot = false;
        getConstant().PlayingWithBot = false;
        if (!inApp42Lobby && userType == Constants.UserType.Facebook)
        {
            sc_AppWarpKit.JoinToLoby();
        }
        TurnGUIOff();
        Attempts_Counter = 0;
        pullPerformed = false;
        CurrentStateMachine = stateMachine.Lobby;
        ErrorMessage = Constants.MessageCode.Default;
        sc_GuiManager.unityObjects["Tab_Buttons_Menu_Lobby"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_Menu_Lobby"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_Credits"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_JoinGame"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_AddChips"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_Back"].SetActive(true);
        if (userType == Constants.UserType.Facebook)
        {
            sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_MessageCenter"].SetActive(true);
            sc_GuiManager.unityObjects["Tab_Gui_Menu_Lobby_MessageBox"].SetActive(true);
        }
        sc_GuiManager.unityObjects["Txt_Gui_Lobby_MoneyBox"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_CreditTex"].SetActive(false);
        sc_GuiManager.unityObjects["Gui_Lobby_UserNameTxt"].SetActive(true);
        if (userType == Constants.UserType.Guest)
        {
            sc_GuiManager.unityObjects["Gui_Lobby_UserNameTxt"].GetComponent<SpriteText>().Text = getConstant().UserName;
        }
        else if (userType == Constants.UserType.Facebook)
        {
            sc_GuiManager.unityObjects["Gui_Lobby_UserNameTxt"].GetComponent<SpriteText>().Text = userInfo.userName;
        }

        sc_GuiManager.unityObjects["Gui_Lobby_Picture_Texture"].gameObject.GetComponent<Renderer>().material.mainTexture = profilePicture;
        // regular money transformation caption
        sc_GuiManager.unityObjects["Tex_Gui_BoardGame"].SetActive(true);
        sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(true);
        // deactive loading
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);

        // Only a positive total shows the amount and counts the bets the user can afford. Zero or
        // a negative total, for example -5, shows "0$" and skips NumberOfRelevantBets.
        if (getConstant().getTotalMoney > 0)
        {
            sc_GuiManager.unityObjects["Txt_Gui_Lobby_MoneyBox"].GetComponent<SpriteText>().Text = getConstant().getTotalMoney + "$";

            NumberOfRelevantBets();
        }
        else
        {
            sc_GuiManager.unityObjects["Txt_Gui_Lobby_MoneyBox"].GetComponent<SpriteText>().Text = "0$";
        }
    }

    /// <summary>
    /// Returns to the main menu. It deletes this user from App42 by UserName, disconnects from
    /// AppWarp when connected, and calls ResetToDefaultValues last, after UserName has already been
    /// read for the delete.
    /// </summary>
    public void GoToMainMenu()
    {
        TurnGUIOff();
        Debug.Log("virtual : " + getConstant().getTotalVirtualMoney);
        CurrentStateMachine = stateMachine.MainMenu;

        sc_GuiManager.unityObjects["Tab_Buttons_Menu_MainMenu"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_Menu_MainMenu"].SetActive(true);
        sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(true);
        userDeleted = true;
        sc_App42Kit.DeleteUser(getConstant().UserName);
        if (getConstant().IsConnectedToAppWarp)
        {
            sc_AppWarpKit.DisconnectFromAppWarp();
        }
        Debug.Log("virtual : " + getConstant().getTotalVirtualMoney);


        ResetToDefaultValues();

    }
    #endregion

    #region AdditionalFunctions
    /// <summary>
    /// Static method, so ErrorMessage is static and shared by every instance of this class.
    /// </summary>
    public static void setErrorMessage(Constants.MessageCode err)
    {
        ErrorMessage = err;
    }

    /// <summary>
    /// Writes the text for the current ErrorMessage, waits two seconds and sets it back to Default,
    /// which makes CheckState hide the box. Each caller here sets ErrorMessage to the same code it
    /// passes in just before starting this coroutine.
    /// </summary>
    public IEnumerator ShowMsgBox(Constants.MessageCode errCode)
    {

        sc_GuiManager.unityObjects["ErrorMessage"].GetComponent<SpriteText>().Text = Constants.ErrorsMessages(ErrorMessage);
        yield return new WaitForSeconds(2);
        ErrorMessage = Constants.MessageCode.Default;
    }
    #endregion

    #region RealMoneySection
    /// <summary>
    /// Registers the real money user replied.
    /// </summary>
    /// <param name='state'>
    /// The state.
    /// </param>
    /// <param name='Error'>
    /// Error.
    /// </param>
    public void RegisterRealMoneyUserReplied(bool state, string Error)
    {
        // bool.ToString sends "True" or "False" to OnConfirmResponse. The amount is always "0",
        // and the error text is passed on either way.
        if (state)
        {
            IsNewRegistered = true;
        }
        else
        {
            int RegisterFailture = (int)Constants.MessageCode.RegisterFailture;
            ErrorMessage = (Constants.MessageCode)RegisterFailture;

            StartCoroutine(ShowMsgBox((Constants.MessageCode)RegisterFailture));
        }
        OnConfirmResponse(state.ToString(), "0", Error);

    }

    /// <summary>
    /// Deposites the money replied.
    /// </summary>
    /// <param name='state'>
    /// The state.
    /// </param>
    public void DepositeMoneyReplied(bool state)
    {
        // On success the amount typed into the form, stored under "Amount" by SetDifferentFields,
        // is confirmed. On failure the card-payment buttons get their colliders back so they take
        // taps again.
        if (state)
        {
            OnConfirmResponse(state.ToString(), realMoney_UserDetails["Amount"], String.Empty);

        }
        else
        {
            int DepositeFailure = (int)Constants.MessageCode.DepositeFailure;
            ErrorMessage = (Constants.MessageCode)DepositeFailure;

            StartCoroutine(ShowMsgBox((Constants.MessageCode)DepositeFailure));

            ChangeBackGroundButtonsState("Tab_Buttons_RealMoney_CCPayment", true);
        }
    }
    /// <summary>
    /// On success the card list is requested for the stored email. The flag set here is read and
    /// cleared in CreateListOfCreditCard, which then opens the add-chips screen.
    /// </summary>
    public void InsertNewCCReplied(bool state)
    {
        Debug.Log("InsertNewCCRepliedstate : " + state);
        if (state)
        {
            ShouldMovetoCachInWin = true;
            sc_DataBaseKit.GetCreditCards(realMoney_UserDetails["Email"]);
        }
        else
        {
            int NewCreditCardFailure = (int)Constants.MessageCode.NewCreditCardFailure;
            ErrorMessage = (Constants.MessageCode)NewCreditCardFailure;

            StartCoroutine(ShowMsgBox((Constants.MessageCode)NewCreditCardFailure));

            ChangeBackGroundButtonsState("Tab_Buttons_RealMoney_NewCC", true);
        }
    }
    /// <summary>
    /// Rebuilds the saved-card list from the reply; each dictionary key identifies one card.
    /// NewCCPrefab is active only while it is being cloned, so the template itself stays hidden.
    /// Whatever the outcome, both card button groups get their colliders back at the end.
    /// </summary>
    public void CreateListOfCreditCard(bool isSuccess, Dictionary<string, object> _CreditCardDictionary)
    {
        Debug.Log("CreateListOfCreditCard");

        if (isSuccess)
        {
            if (scrolList.Count > 0)
            {
                scrolList.ClearList(true);
                NumberOfCC = 0;
            }
            NewCCPrefab.SetActive(true);

            IUIListObject obj;

            foreach (string ccNumber in _CreditCardDictionary.Keys)
            {
                Debug.Log(ccNumber + " " + _CreditCardDictionary[ccNumber]);
                // The list was cleared, so every card is listed again. Each card that is added
                // raises NumberOfCC, which names items CC1, CC2 and so on.
                obj = scrolList.CreateItem(NewCCPrefab);
                NumberOfCC++;
                // The card's value is stored under its key, and the same value is shown after the
                // prefix on the next lines.
                realMoney_UserDetails[ccNumber] = _CreditCardDictionary[ccNumber].ToString();
                obj.gameObject.name = "CC" + NumberOfCC;

                // set num to display on list as ****(last 4 digits)
                obj.gameObject.transform.FindChild("CC_Number").GetComponent<SpriteText>().Text = "¨¨¨¨" + realMoney_UserDetails[ccNumber];
                // set name of game  object
                obj.gameObject.transform.FindChild("CC_RadioBth").gameObject.name = ccNumber;
                // add input delegate to object
                obj.gameObject.transform.FindChild(ccNumber).gameObject.GetComponent<UIRadioBtn>().AddInputDelegate(Btn_Buttons_RealMoney_ChooseCC);
            }
            NewCCPrefab.SetActive(false);
            if (ShouldMovetoCachInWin)
            {
                Btn_Buttons_Menu_Lobby_AddChipsLogic();
                ShouldMovetoCachInWin = false;
            }
        }
        else
        {
            int NoGetdataCreditCard = (int)Constants.MessageCode.NoGetdataCreditCard;
            ErrorMessage = (Constants.MessageCode)NoGetdataCreditCard;

            StartCoroutine(ShowMsgBox((Constants.MessageCode)NoGetdataCreditCard));
        }

        ChangeBackGroundButtonsState("Tab_Buttons_RealMoney_CCPayment", true);
        ChangeBackGroundButtonsState("Tab_Buttons_RealMoney_NewCC", true);
    }

    /// <summary>
    /// The click sound plays on any pointer event, but the selection changes only on a tap.
    /// selectedCC receives the card key, because CreateListOfCreditCard renamed each radio button
    /// to it.
    /// </summary>
    public void Btn_Buttons_RealMoney_ChooseCC(ref POINTER_INFO ptr)
    {
        PlaySound("Click");

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            selectedCC = ptr.targetObj.transform.gameObject.name;

        }
    }

    /// <summary>
    /// Turns the BoxCollider on or off for each direct child of the named group; grandchildren are
    /// not touched. Every direct child needs a BoxCollider, because GetComponent returns null
    /// otherwise and setting enabled throws.
    /// </summary>
    public void ChangeBackGroundButtonsState(string buttonGroupName, bool state)
    {

        Transform buttons = sc_GuiManager.unityObjects[buttonGroupName].gameObject.transform;

        for (int i = 0; i < buttons.childCount; i++)
        {
            buttons.GetChild(i).GetComponent<BoxCollider>().enabled = state;
        }

    }

    /// <summary>
    /// In the main menu this empties all stored form data and blanks every SpriteText found in
    /// unityObjects. In the real-money part of the money menu it blanks four card texts and removes
    /// four card keys, keeping "Email" and "Amount". In any other state it does nothing.
    /// </summary>
    public void clearFields()
    {
        if (CurrentStateMachine == stateMachine.MainMenu)
        {
            realMoney_UserDetails.Clear();
            foreach (string key in sc_GuiManager.unityObjects.Keys)
            {
                SpriteText spriteText = sc_GuiManager.unityObjects[key].GetComponent<SpriteText>();
                if (spriteText != null)
                {
                    spriteText.Text = String.Empty;
                }
            }
        }
        else if (CurrentStateMachine == stateMachine.Money && MoneyState == Constants.moneyState.RealCurrency)
        {
            sc_GuiManager.unityObjects["CC_Expired"].GetComponent<SpriteText>().Text = String.Empty;
            sc_GuiManager.unityObjects["CC_CVC"].GetComponent<SpriteText>().Text = String.Empty;
            sc_GuiManager.unityObjects["CC_FullName"].GetComponent<SpriteText>().Text = String.Empty;
            sc_GuiManager.unityObjects["CC_Email"].GetComponent<SpriteText>().Text = String.Empty;
            // These keys are the KeboardState names SetDifferentFields stores under, so removing
            // them drops the typed card data. The CC_Number text object itself is not blanked
            // above.
            realMoney_UserDetails.Remove("CC_Number");
            realMoney_UserDetails.Remove("CC_Exp");
            realMoney_UserDetails.Remove("CC_CVC");
            realMoney_UserDetails.Remove("CC_FullName");

        }
    }

    #endregion


    #region FacebookSection

    /// <summary>
    /// A successful login starts four Graph requests: the user's profile, picture, installed
    /// friends and invitable friends. A failed login only logs.
    /// </summary>
    public void LoginCallBack(bool _IsLogged, string _UserID)
    {
        Debug.Log("_IsLogged: " + _IsLogged + ", _UserID: " + _UserID);

        if (_IsLogged)
        {
            FacebookKit.GetMeGraph();
            FacebookKit.GetMyPictureGraph();
            FacebookKit.GetInstalledFriendsGraph();
            FacebookKit.GetInvitableFriendsGraph();
        }
    }
    #endregion
}
