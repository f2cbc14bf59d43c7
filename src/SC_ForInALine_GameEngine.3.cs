/*
 * Handles the UI buttons and store callbacks for a four-in-a-row game: dropping a coin, logging
 * in, moving between lobby and menus, picking a bet, buying currency, and the end-game options.
 * Most handlers share state on this MonoBehaviour: CurrentStateMachine, menu flags such as
 * inLobbyMenu and inJoinGameMenu, and panels found by name in sc_GuiManager.unityObjects. A coin
 * drop updates gameMatrix and freeSpotIndex, checks for a win or tie, settles currency through
 * UpdateUserCurrency, and in bot games hands the turn to MakeMovesOnLocalGame. Bet selection
 * relies on RoomRange being filled in ascending order before NumberOfRelevantBets sets
 * numberOfBets, which the money slider then divides into steps.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;
using Soomla.Store;


using AssemblyCSharp;

public partial class SC_ForInALine_GameEngine : MonoBehaviour
{
    /// <summary>
    /// Drops a coin into column _ColIndex. freeSpotIndex counts the coins already in that column,
    /// and the target row is 5 - freeSpotIndex. For example, an empty column (0) gives row 5, and a
    /// column holding five coins gives row 0. In an online game the player's own move is sent to
    /// the opponent first, as the column index in string form. The coin's sprite is then created
    /// and animated, the board is updated, and a win or tie is checked.
    /// </summary>
    public void Btn_ColDropCoin(int _ColIndex)
    {
        sc_GuiManager.unityObjects["Tex_Gui_DrawLine"].GetComponent<MeshRenderer>().enabled = false;

        // A count of 6 fails this test, so a full column ignores the tap. Any move is also ignored
        // while CanPlay is false.
        if (CanPlay && freeSpotIndex[_ColIndex] + 1 < 7)
        {
            PlaySound("Coin");

            // Only the local player's own moves go to the network. Coins placed for the opponent
            // or the bot go through this method without being sent.
            if (IsCurrentPlayerMovment && !getConstant().PlayingWithBot)
            {
                LastMessage = _ColIndex.ToString();
                sc_AppWarpKit.sendMove(LastMessage);
                ChangeTurn(false, true, false, true);
            }

            Vector3 _ArrowPosition = new Vector3(ArrowPositions[_ColIndex], 0, 0);
            GameObject _Coin;

            // The tablet and phone coin prefabs differ; both are scaled and positioned the same
            // way below.
            if (sc_GuiManager.isTabletDevice)
            {
                _Coin = Instantiate(prefabCoinIpad2) as GameObject;
            }
            else
            {
                _Coin = Instantiate(prefabCoinIphone5) as GameObject;
            }

            float Tempoffset = 0;
            int IntTemp;
          
            _Coin.transform.localScale = new Vector3(sc_GuiManager.getResizefactor, sc_GuiManager.GetcurrentYPos, 1);

            // The horizontal offset grows with the distance from the middle column, and columns
            // right of the middle use a slightly larger shrink factor. With 7 columns the middle
            // is 3 (integer division). Column 5 gets 2 * (factor - 1.02), column 1 gets -2 *
            // (factor - 1), and column 3 gets 0.
            if ((IntTemp = _ColIndex - getConstant().getColmns / 2) > 0)
                Tempoffset = (_ColIndex - getConstant().getColmns / 2) * (sc_GuiManager.getResizefactor - 1.02f);
                else
                Tempoffset = (_ColIndex - getConstant().getColmns / 2) * (sc_GuiManager.getResizefactor - 1f);

            Debug.Log("offset : " + Tempoffset);
                _Coin.transform.localPosition = new Vector3(_ArrowPosition.x + Tempoffset, _ArrowPosition.y + 0.1f, _ArrowPosition.z);
                Debug.Log("localPosition : " + _Coin.transform.localPosition);
                Debug.Log("localScale : " + _Coin.transform.localScale + " Anime: " + sc_GuiManager.getAnimationInitalName + sc_GuiManager.getAnimationInitalNumber + (5 - freeSpotIndex[_ColIndex]).ToString());

                // The drop animation is chosen by name from a base name, a number, and the target
                // row, so row 4 plays the clip whose name ends in "4".
                _Coin.GetComponentInChildren<Animator>().Play(sc_GuiManager.getAnimationInitalName + sc_GuiManager.getAnimationInitalNumber + (5 - freeSpotIndex[_ColIndex]).ToString());
                _Coin.GetComponentInChildren<PackedSprite>().PlayAnim(currentCoinColor.ToString());

                // Names the coin after its row and column, e.g. row 3, column 4 becomes "34". The
                // win glow below finds coins again by this name.
                _Coin.GetComponentInChildren<Transform>().FindChild("Pre_Coin").gameObject.name = (5 - freeSpotIndex[_ColIndex]).ToString() + _ColIndex.ToString();
            //setting board info
            gameMatrix[5 - freeSpotIndex[_ColIndex], _ColIndex] = currentCoinColor;

            // Both the win check and the board write must happen before freeSpotIndex is
            // incremented, because both use the row computed from the current count.
            if (IsWin((5 - freeSpotIndex[_ColIndex]), _ColIndex))
            {
                isTimerActive = false;
                GameOver = true;
                isRematch = false;

                // Each pair in winPosList is a row and column whose coin is found by the name set
                // above and switched to the glow animation of the mover's colour.
                foreach (KeyValuePair<int, int> obj in winPosList)
                {
                    Debug.Log(obj.Key + " " + obj.Value);
                    if (currentCoinColor == DefinedVars.CoinColor.YellowCoin)
                        GameObject.Find(obj.Key.ToString() + obj.Value.ToString()).GetComponent<PackedSprite>().PlayAnim(DefinedVars.CoinColor.YellowCoinGlow.ToString());
                    else
                        GameObject.Find(obj.Key.ToString() + obj.Value.ToString()).GetComponent<PackedSprite>().PlayAnim(DefinedVars.CoinColor.RedCoinGlow.ToString());
                }

                // The pot is credited only when the local player made the winning move and the bot
                // did not. Every other win, including a bot win, shows the lose panel.
                if (IsCurrentPlayerMovment && !bootPlayed)
                {
                    UpdateUserCurrency(TotalPotForRoom, SC_DataBaseKit.CurrencyAction.Addition);
                    sc_GuiManager.unityObjects["Tab_Buttons_Game_Win"].SetActive(true);

                    PlaySound("Win");

                    if (!getConstant().PlayingWithBot)
                    {
                        sc_AppWarpKit.stopGame();
                    }
                }
                else
                {
                    sc_GuiManager.unityObjects["Tab_Buttons_Game_Lose"].SetActive(true);
                    PlaySound("Lose");

                    if (!getConstant().PlayingWithBot)
                    {
                        // In online games, a loser who can no longer cover the current room bet is
                        // sent out through the leave logic.
                        if (getConstant().getTotalMoney < getConstant().CurrentRoomBet)
                        {
                            Btn_Buttons_EndGame_LeaveLogic();
                        }
                    }
                }


                sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerTurn"].SetActive(false);
                sc_GuiManager.unityObjects["Tex_Gui_RightPlayerTurn"].SetActive(false);
                sc_GuiManager.unityObjects["Txt_Gui_ChatText"].SetActive(false);

                isGameStarted = false;
                onEndGameMenu = true;

                CurrentStateMachine = stateMachine.EndGameMenu;
            }
            else if (isTie())
            {
                Debug.Log("Tie");

                sc_GuiManager.unityObjects["Tab_Buttons_Game_Tie"].SetActive(true);

                if (!getConstant().PlayingWithBot)
                {
                    sc_AppWarpKit.stopGame();
                }

                isTimerActive = false;
                GameOver = true;
                isGameStarted = false;

                // A tie returns half of the pot to this player.
                UpdateUserCurrency(TotalPotForRoom / 2, SC_DataBaseKit.CurrencyAction.Addition);

                sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerTurn"].SetActive(false);
                sc_GuiManager.unityObjects["Tex_Gui_RightPlayerTurn"].SetActive(false);

                isGameStarted = false;
                onEndGameMenu = true;

                sc_GuiManager.unityObjects["Txt_Gui_EndGame_MoneyBox"].GetComponent<SpriteText>().Text = getConstant().CurrentRoomBet.ToString() + "$";

                CurrentStateMachine = stateMachine.EndGameMenu;
            }
            else
            {
                // Only a move that ends neither in a win nor in a tie advances the column's count.
                // After game over the column is never touched again.
                freeSpotIndex[_ColIndex]++;
            }

            // In bot games the turn is switched and the next local move is triggered. Which
            // ChangeTurn flags are used depends on whether the bot made this move.
            if (getConstant().PlayingWithBot && !GameOver)
            {
                Debug.Log("currentCoinColor" + currentCoinColor);
                if (!bootPlayed)
                {
                    ChangeTurn(true, false, false, true);
                }
                else
                {
                    ChangeTurn(true, true, true, false);
                }

                MakeMovesOnLocalGame();
            }

        }
    }

    /// <summary>
    /// Reloads the current scene, which discards all in-memory game and menu state.
    /// </summary>
    public void Btn_NewGameLogic()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }

    /// <summary>
    /// Starts a Facebook login and shows the waiting screen with its back button. LastfunctionCall
    /// names this handler while it runs and is cleared before it returns.
    /// </summary>
    public void Btn_Buttons_Menu_MainMenu_FacebookLoginLogic()
    {
        LastfunctionCall = "Btn_Buttons_Menu_MainMenu_FacebookLoginLogic";
        PlaySound("Click");

        isWaiting = true;
        userDeleted = false;
        BackPressed = false;

        userType = Constants.UserType.Facebook;

        CurrentStateMachine = stateMachine.Waiting;
        //Btn_Buttons_Waiting_BackLogic enabled back button.

        sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(true);
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);

        string _device = string.Empty;
        // The device token is read and logged before Register is called. The result of Register is
        // not awaited here.
        _device = SC_NotificationKit.GetDeviceToken();
        Debug.Log("_device " + _device + " " + SC_NotificationKit.IsRegistered());
        SC_NotificationKit.Register();

        // A logged-out user goes through FacebookKit.Login with the listed permissions. Otherwise
        // LoginCallBack is called directly as a success with an empty message.
        if (isLoggedOut)
        {
            FacebookKit.Login("email,user_friends,publish_actions");
        }
        else
        {
            LoginCallBack(true, string.Empty);
        }

        LastfunctionCall = string.Empty;
    }

    /// <summary>
    /// Creates a throwaway guest account and starts its setup through sc_App42Kit.InitUser, showing
    /// the waiting screen meanwhile.
    /// </summary>
    public void Btn_Buttons_Menu_MainMenu_GuestLoginLogic()
    {
        PlaySound("Click");
        isWaiting = true;
        userDeleted = false;
        BackPressed = false;
        profilePicture = guestTexture;

        CurrentStateMachine = stateMachine.Waiting;
        //Btn_Buttons_Waiting_BackLogic enabled back button.

        sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(true);
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);

        BackPressed = false;
        userType = Constants.UserType.Guest;
        getConstant().UserName = "Guest" + Time.time;
        getConstant().UserPWD = Guid.NewGuid().ToString();
        getConstant().UserEmail = "Guest" + getConstant().UserName + "@app42.com";
        sc_App42Kit.InitUser(getConstant().UserName, getConstant().UserPWD, getConstant().UserEmail);
    }

    /// <summary>
    /// Opens the join-game menu when the player has at least 1 in total money. With less, it opens
    /// the add-chips screen instead.
    /// </summary>
    public void Btn_Buttons_Menu_Lobby_JoinGameLogic()
    {
        PlaySound("Click");
        if (getConstant().getTotalMoney >= 1)
        {
            sc_GuiManager.unityObjects["Tab_Buttons_Menu_Lobby"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_Menu_Lobby"].SetActive(false);

            // A guest not yet connected to AppWarp is connected first, and the waiting screen is
            // shown meanwhile. Facebook users and connected guests go straight to the menu.
            if (!getConstant().IsConnectedToAppWarp && userType == Constants.UserType.Guest)
            {
                BackPressed = false;
                isWaiting = true;
                CurrentStateMachine = stateMachine.Waiting;
                sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(true);
                sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);

                sc_AppWarpKit.connectToAppWarp(getConstant().UserName);
            }
            else
            {
                inLobbyMenu = false;
                inJoinGameMenu = true;
                //JoinGameMenu
                pullPerformed = false;
                CurrentStateMachine = stateMachine.JoinGame;
                // Recomputes numberOfBets from the current money before the slider is reset. The
                // slider handler divides by it.
                NumberOfRelevantBets();
                sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(true);
                sc_GuiManager.unityObjects["Tab_Buttons_Menu_JoinGame"].SetActive(true);
                sc_GuiManager.unityObjects["Tab_Gui_Menu_JoinGame"].SetActive(true);
                sc_GuiManager.unityObjects["Btn_Buttons_JoinGame_Back"].SetActive(true);

                // Resets the slider knob, when it exists, and applies value 0 so the bet always
                // starts at RoomRange[0].
                if (sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_MoneySlider"].GetComponent<UISlider>().GetKnob() != null)
                {
                    sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_MoneySlider"].GetComponent<UISlider>().GetKnob().SetPosition(0);
                }

                Btn_Buttons_Menu_JoinGame_MoneySlider(0);
            }
        }
        else
        {
            Btn_Buttons_Menu_Lobby_AddChipsLogic();
        }
    }

    /// <summary>
    /// Shows the credits texture over the lobby. The lobby button tab stays active, but each of its
    /// buttons is hidden. Tapping the credits texture runs the next handler, which returns to the
    /// lobby.
    /// </summary>
    public void Btn_Buttons_Menu_Lobby_CreditsLogic()
    {
        PlaySound("Click");
        CurrentStateMachine = stateMachine.OnCredit;

        Debug.Log("Btn_Buttons_Menu_Lobby_CreditsLogic CurrentStateMachine = " + CurrentStateMachine);

        onCredit = true;
        inLobbyMenu = false;

        sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_CreditTex"].SetActive(true);

        sc_GuiManager.unityObjects["Tab_Buttons_Menu_Lobby"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_Menu_Lobby"].SetActive(false);

        sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_Credits"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_JoinGame"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_AddChips"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_Back"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_MessageCenter"].SetActive(false);

    }

    public void Btn_Buttons_Menu_Lobby_CreditTexLogic()
    {
        PlaySound("Click");
        onCredit = false;
        Debug.Log("before Currentstate = " + CurrentStateMachine);

        GoToLobby();

        Debug.Log("after Currentstate = " + CurrentStateMachine);
    }

    /// <summary>
    /// Opens the chip purchase screen. Virtual currency shows the in-app store. Real money shows a
    /// saved-card payment screen when NumberOfCC is above 0, and a first-time payment screen
    /// otherwise.
    /// </summary>
    public void Btn_Buttons_Menu_Lobby_AddChipsLogic()
    {
        PlaySound("Click");
        CurrentStateMachine = stateMachine.Money;

        Debug.Log("Btn_Buttons_Menu_Lobby_AddChipsLogic");
        Debug.Log("MoneyState:" + MoneyState + " CurrentStateMachine = " + stateMachine.Money);

        if (MoneyState == Constants.moneyState.VirtualCurrency)
        {
            sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp"].SetActive(true);
            sc_GuiManager.unityObjects["Tab_Gui_Menu_InApp"].SetActive(true);
        }
        else
        {
            // The new-card panel and the loading spinner are hidden first so that only the chosen
            // payment panel remains.
            sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_NewCC"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_NewCCWin"].SetActive(false);

            sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);

            if (NumberOfCC > 0)
            {
                sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_CCPayment"].SetActive(true);
                sc_GuiManager.unityObjects["Tab_Gui_CCPaymentWin"].SetActive(true);

                sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Done"].SetActive(false);

                sc_GuiManager.unityObjects["TotalCash_Text"].GetComponent<SpriteText>().Text = getConstant().getTotalMoney.ToString() + "$";
            }
            else
            {
                sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_FirstTimePayment"].SetActive(true);
                sc_GuiManager.unityObjects["Tab_Gui_CCFirstTimePayment"].SetActive(true);

                sc_GuiManager.unityObjects["First_TotalCash_Text"].GetComponent<SpriteText>().Text = "0$";
            }
        }
    }

    public void Btn_Buttons_Menu_Lobby_BackLogic()
    {
        PlaySound("Click");
        inLobbyMenu = false;
        GoToMainMenu();
    }

    /// <summary>
    /// Opens the Facebook panel on its received-messages list. The confirmation dialogs and the
    /// play and received sub-panels are cancelled first, so the list opens from a clean state.
    /// </summary>
    public void Btn_Buttons_Menu_MessageCenter()
    {
        LastfunctionCall = "Btn_Buttons_Menu_MessageCenter";
        CurrentStateMachine = stateMachine.Facebook;

        Debug.Log("Btn_Buttons_Menu_Lobby_MessageCenterLogic");

        sc_GuiManager.unityObjects["Tab_Buttons_Menu_Facebook"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_Menu_Facebook"].SetActive(true);

        if (!sc_GuiManager.isTabletDevice)
        {
            sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(false);
        }

        Tab_Buttons_DeleteMailConfirmation_Cancel();
        Tab_Buttons_LogOutConfirmation_Cancel();
        Btn_Buttons_Facebook_Play_Cancel();
        Btn_Buttons_Facebook_Recieved_Cancel();

        Btn_Buttons_Facebook_Recieved();
    }

    /// <summary>
    /// Returns from the message center to the menu it was opened from. The join-game menu is
    /// rebuilt just as on entry, with its bet reset to RoomRange[0]. When neither menu flag is set,
    /// nothing happens.
    /// </summary>
    public void Tab_Buttons_Menu_MessageCenter_BackLogic()
    {
        PlaySound("Click");
        if (inLobbyMenu)
        {
            GoToLobby();
        }
        else if (inJoinGameMenu)
        {
            pullPerformed = false;
            CurrentStateMachine = stateMachine.JoinGame;
            NumberOfRelevantBets();
            sc_GuiManager.unityObjects["Tab_Gui_Menu_JoinGame"].SetActive(true);
            sc_GuiManager.unityObjects["Tab_Buttons_Menu_JoinGame"].SetActive(true);

            if (sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_MoneySlider"].GetComponent<UISlider>().GetKnob() != null)
            {
                sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_MoneySlider"].GetComponent<UISlider>().GetKnob().SetPosition(0);
            }

            Btn_Buttons_Menu_JoinGame_MoneySlider(0);
        }
    }

    public void Tab_Buttons_Menu_InApp_BackLogic()
    {
        PlaySound("Click");

        sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_Menu_InApp"].SetActive(false);

        GoToLobby();

        sc_GuiManager.unityObjects["Tex_Gui_BoardGame"].SetActive(true);
    }

    /// <summary>
    /// Starts a purchase of the given store item. The id "25k" is only logged. For any other id, an
    /// exception from the purchase kit is logged and not rethrown, so a failed purchase leaves the
    /// UI as it was.
    /// </summary>
    public void Input_InApp_BuyKitLogic(string _ItemId)
    {
        PlaySound("Click");
        Debug.Log("Input_InApp_BuyKitLogic " + _ItemId);
        if (_ItemId.Equals("25k"))
        {
            Debug.Log("Clicked 25k coins");
        }
        else
        {
            try
            {
                SC_InAppPurchaseKit.BuyItem(_ItemId);
            }
            catch (Exception e)
            {
                Debug.Log("SOOMLA/UNITY Error: " + e.Message);
            }
        }
    }

    public void Tab_Buttons_Menu_InApp_ButtonLogic(int _ButtonNumber)
    {
        Debug.Log("Tab_Buttons_Menu_InApp_ButtonLogic " + _ButtonNumber);
    }

    /// <summary>
    /// Store callback for a completed purchase. The item id is looked up among the virtual currency
    /// packs, and a negative index means it is not one of them, so no currency is added.
    /// </summary>
    public void OnMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, string payload)
    {
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
        Debug.Log("Virtual currency : " + getConstant().getTotalVirtualMoney);
        int _CurrencyPackIndex = SC_InAppPurchaseKit.FindVirtualCurrencyPack(pvi.ItemId);
        if (_CurrencyPackIndex >= 0)
        {
            UpdateUserCurrency(SC_InAppPurchaseKit.GetVirtualCurrencyPacks()[_CurrencyPackIndex].CurrencyAmount, SC_DataBaseKit.CurrencyAction.Addition);
        }
    }

    /// <summary>
    /// Shows the loading spinner until the store reports completion or cancellation, each of which
    /// hides it.
    /// </summary>
    public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);
    }

    public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        //if the payment was cancel than show appropriate error 
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);

        // The message code goes through an int and back before it is shown. ErrorMessage is set to
        // the same code that ShowMsgBox receives.
        int _ErrorId = (int)Constants.MessageCode.SomethingWentWrongInYourPurchase;
        ErrorMessage = (Constants.MessageCode)_ErrorId;
        StartCoroutine(ShowMsgBox((Constants.MessageCode)_ErrorId));
    }

    //sometimes purchases made in googleplay app are not registered in SOOMLA storeInventory. The following code manually sync our virtualcurrency to SOOMLA virtualcurrency
    private void SyncVirtualCurrency()
    {
        // Only the first virtual currency is checked, and only when at least one exists, so index
        // 0 is present. The whole store balance is taken away and then our total is given back,
        // which leaves the store balance equal to getTotalVirtualMoney.
        if (SC_InAppPurchaseKit.GetVirtualCurrencies().Count > 0 &&  getConstant().getTotalVirtualMoney != SC_InAppPurchaseKit.GetItemBalance(SC_InAppPurchaseKit.GetVirtualCurrencies()[0].ItemId))
        {
            SC_InAppPurchaseKit.TakeItem(SC_InAppPurchaseKit.GetVirtualCurrencies()[0].ItemId, SC_InAppPurchaseKit.GetItemBalance(SC_InAppPurchaseKit.GetVirtualCurrencies()[0].ItemId));  //reset balance in SOOMLA StoreInventory
            SC_InAppPurchaseKit.GiveItem(SC_InAppPurchaseKit.GetVirtualCurrencies()[0].ItemId, getConstant().getTotalVirtualMoney);  //change SOOMLA StoreInventory
        }
    }

    public void OnCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
    {
        Debug.Log("OnCurrencyBalanceChanged " + virtualCurrency.Name + " Current Balance " + balance);
    }

    public void OnSoomlaStoreInitialized()
    {
        Debug.Log("OnSoomlaStoreInitialized");
    }
    /// <summary>
    /// Facebook users get the Facebook panel opened on the friends play list, after the same
    /// sub-panel resets as the message center. Guests get a must-log-in message instead.
    /// </summary>
    public void Btn_Buttons_Menu_JoinGame_AddFriend()
    {
        LastfunctionCall = "Btn_Buttons_Menu_JoinGame_AddFriend";
        if (userType == Constants.UserType.Facebook)
        {
            CurrentStateMachine = stateMachine.Facebook;

            sc_GuiManager.unityObjects["Tab_Buttons_Menu_Facebook"].SetActive(true);
            sc_GuiManager.unityObjects["Tab_Gui_Menu_Facebook"].SetActive(true);
            Tab_Buttons_DeleteMailConfirmation_Cancel();
            Tab_Buttons_LogOutConfirmation_Cancel();
            Btn_Buttons_Facebook_Play_Cancel();
            Btn_Buttons_Facebook_Recieved_Cancel();

            Btn_Buttons_Facebook_PlayList();

            if (!sc_GuiManager.isTabletDevice)
            {
                sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(false);
            }
        }
        else
        {
            Debug.Log("Must Connect to fb + ErrorMessage" + ErrorMessage);
            int _ErrorId = (int)Constants.MessageCode.MustLoginToFb;
            ErrorMessage = (Constants.MessageCode)_ErrorId;
            StartCoroutine(ShowMsgBox((Constants.MessageCode)_ErrorId));
            Debug.Log("after ErrorMessage" + ErrorMessage);
        }
        
    }

    /// <summary>
    /// Starts matchmaking against a random opponent. The join menu is hidden, the left player box
    /// is filled with our picture and name, and a room matching roomProperties is requested.
    /// TimesBeforeCreatingARoom restarts at 0 for this search.
    /// </summary>
    public void Btn_Buttons_Menu_JoinGame_RandomOpponent()
    {
        PlaySound("Click");
        BackPressed = false;
        TimesBeforeCreatingARoom = 0;
        inJoinGameMenu = false;
        RandomOpponentPressed = true;
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);

        sc_GuiManager.unityObjects["Tab_Gui_Menu_JoinGame"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_Menu_JoinGame"].SetActive(false);

        sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_JoinGame_Back"].SetActive(true);

        sc_GuiManager.unityObjects["Tex_Gui_DrawLine"].renderer.enabled = false;

        sc_GuiManager.unityObjects["Tex_Gui_DrawLine"].renderer.enabled = false;

        sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerBox"].SetActive(false);
        sc_GuiManager.unityObjects["Tex_Gui_RightPlayerBox"].SetActive(false);

        sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerTurn"].SetActive(false);
        sc_GuiManager.unityObjects["Tex_Gui_RightPlayerTurn"].SetActive(false);

        sc_GuiManager.unityObjects["Gui_LeftProfileTexture"].gameObject.renderer.material.mainTexture = profilePicture;
        sc_GuiManager.unityObjects["Txt_LeftUserName"].GetComponent<SpriteText>().Text = string.Empty;

        // Facebook users are shown by first name, and guests by the generated user name.
        if (userType == Constants.UserType.Facebook)
        {
            sc_GuiManager.unityObjects["Txt_LeftUserName"].GetComponent<SpriteText>().Text = userInfo.firstName;
        }
        else
        {
            sc_GuiManager.unityObjects["Txt_LeftUserName"].GetComponent<SpriteText>().Text = getConstant().UserName;
        }
 
        sc_GuiManager.unityObjects ["Txt_LeftUserName"].SetActive (true);

        Debug.Log("Btn_Buttons_Menu_JoinGame_RandomOpponent  BackPressed = " + BackPressed);
        if (!BackPressed)
        {
            sc_AppWarpKit.GetRoomWithProperties(roomProperties);
        }

    }

    /// <summary>
    /// While a random-opponent search is running, this cancels it and returns to the join menu.
    /// Otherwise it leaves the join menu for the lobby. BackPressed and the cleared
    /// lookForRoomAgain let other handlers see that the search was abandoned.
    /// </summary>
    public void Btn_Buttons_JoinGame_Back()
    {
        PlaySound("Click");
        lookForRoomAgain = false;
        BackPressed = true;

        if (RandomOpponentPressed)
        {
            inJoinGameMenu = true;
            RandomOpponentPressed = false;

            CurrentStateMachine = stateMachine.JoinGame;

            sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);

            sc_GuiManager.unityObjects["Tab_Buttons_Menu_JoinGame"].SetActive(true);
            sc_GuiManager.unityObjects["Tab_Gui_Menu_JoinGame"].SetActive(true);

            // A room we already created is deleted, and we rejoin the AppWarp lobby unless already
            // in the App42 lobby. isRoomCreated is cleared before the delete is requested.
            if (isRoomCreated)
            {
                if (!inApp42Lobby)
                {
                    sc_AppWarpKit.JoinToLoby();
                }

                isRoomCreated = false;
                sc_AppWarpKit.DeleteRoom(getConstant().RoomID);
            }

            // A bot that was set to start in place of an opponent is cancelled, so the next game
            // is not a bot game.
            if (startBot)
            {
                startBot = false;
                getConstant().PlayingWithBot = false;
            }
        }
        else
        {
            inJoinGameMenu = false;
            GoToLobby();
        }
    }

    /// <summary>
    /// Coroutine that only waits the given number of seconds. A caller has to yield on it to get
    /// the delay.
    /// </summary>
    public IEnumerator WaitForLoadingtime(float _TimeToWait)
    {
        yield return new WaitForSeconds(_TimeToWait);
    }

    /// <summary>
    /// Maps a slider value in [0, 1] to a bet in RoomRange. With numberOfBets 2, _Steps is 0.5: a
    /// value of 0.6 gives index 1 (bet 5), and 1.0 gives index 2 (bet 10). With numberOfBets 0,
    /// _Steps is infinite and every value gives index 0.
    /// </summary>
    public void Btn_Buttons_Menu_JoinGame_MoneySlider(float _Value)
    {
        if (getConstant().getTotalMoney > 0)
        {
            double _Steps;
            _Steps = 1.0 / numberOfBets;
            int _RangeIndex;

            _RangeIndex = (int)(_Value / _Steps);
            Debug.Log("RangeIndex: " + _RangeIndex + " " + numberOfBets + " " + _RangeIndex + " " + _Steps);

            getConstant().CurrentRoomBet = RoomRange[_RangeIndex];

            // The chosen bet is shown on the Facebook play panel when that state is active.
            // Otherwise it is shown on the join menu, and the room properties used for matchmaking
            // are updated.
            if (CurrentStateMachine == stateMachine.Facebook)
            {
                sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play_MoneySlider_Amount"].GetComponent<SpriteText>().Text = RoomRange[_RangeIndex].ToString() + "$";

            }
            else
            {
                sc_GuiManager.unityObjects["Txt_Gui_JoinGame_MoneyBarBG"].GetComponent<SpriteText>().Text = RoomRange[_RangeIndex].ToString() + "$";
                setRoomPropertyByBet(getConstant().CurrentRoomBet, false);
            }

            Debug.Log("Total money: " + getConstant().getTotalMoney + " Current RoomBet: " + getConstant().CurrentRoomBet);
        }
    }

    /// <summary>
    /// Fixed bet levels. They must stay in ascending order, because NumberOfRelevantBets stops at
    /// the first level the player cannot afford.
    /// </summary>
    public void fillUpRoomRange()
    {
        RoomRange.Clear();

        RoomRange.Add(1);
        RoomRange.Add(5);
        RoomRange.Add(10);
    }

    /// <summary>
    /// Returns, and stores in numberOfBets, the index of the highest bet the player can afford.
    /// With levels 1, 5, 10, money 7 stops at index 2 and gives 1 (bet 5), money 3 gives 0, and
    /// money 12 never stops and gives Count - 1 = 2.
    /// </summary>
    public int NumberOfRelevantBets()
    {
        bool stop = false;

        Debug.Log("getConstant().UserNameTotalMoney : " + getConstant().getTotalMoney);

        for (int i = 0; i < RoomRange.Count && !stop; i++)
        {
            if (getConstant().getTotalMoney < RoomRange[i])
            {
                Debug.Log("i : " + i);
                numberOfBets = i - 1;
                stop = true;
            }
        }
        if (!stop) 
        {
            numberOfBets = RoomRange.Count - 1;
        }
        else
        {
            stop = false;
        }

        Debug.Log("numberOfBets : " + numberOfBets);
        return numberOfBets;
    }

    /// <summary>
    /// Replaces the win, lose, tie and rematch panels with the end-game menu, shows the current
    /// room bet in it, and hides the back buttons.
    /// </summary>
    public void Tab_Buttons_Game_AfterGameEnds()
    {
        sc_GuiManager.unityObjects["Tab_Buttons_Game_Lose"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_Game_Tie"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_Game_Win"].SetActive(false);

        sc_GuiManager.unityObjects["Tab_Buttons_Rematch"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_Rematch"].SetActive(false);

        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);

        sc_GuiManager.unityObjects["Btn_Buttons_JoinGame_Back"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(false);

        sc_GuiManager.unityObjects["Tab_Buttons_EndGame"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_EndGame"].SetActive(true);

        sc_GuiManager.unityObjects["Txt_Gui_EndGame_MoneyBox"].GetComponent<SpriteText>().Text = getConstant().CurrentRoomBet.ToString() + "$";

        sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Back"].SetActive(false);
    }

    public void Btn_Button_Game_ChatLogic()
    {
        Debug.Log("Btn_Button_Game_ChatLogic");
        OpenChat();

    }

    /// <summary>
    /// The toggle's state string picks the action: "UnChecked" shows the chat button and text,
    /// "Checked" hides them, and any other string does nothing.
    /// </summary>
    public void Btn_Button_Game_ChatIconLogic( string _CurrentState)
    {
        Debug.Log("Btn_Button_Game_ChatIconLogic: " + _CurrentState);
        if (_CurrentState == "UnChecked")
        {
            sc_GuiManager.unityObjects["Btn_Button_Game_Chat"].SetActive(true);
            sc_GuiManager.unityObjects["Txt_Gui_ChatText"].SetActive(true);

        }
        else if (_CurrentState == "Checked")
        {
            sc_GuiManager.unityObjects["Btn_Button_Game_Chat"].SetActive(false);
            sc_GuiManager.unityObjects["Txt_Gui_ChatText"].SetActive(false);
        }
    }

    /// <summary>
    /// "UnChecked" turns sound on through the audio manager on the GUI object, "Checked" turns it
    /// off, and any other string changes nothing.
    /// </summary>
    public void Btn_Button_Game_SoundIconLogic( string _CurrentState)
    {
        Debug.Log("Btn_Button_Game_SoundIconLogic: " + _CurrentState);

        if (_CurrentState == "UnChecked")
        {
            Debug.Log("Sound is Active");
            sc_GuiManager.gameObject.GetComponent<SC_AudioManager>().SetSound(true);
        }
        else if (_CurrentState == "Checked")
        {
            Debug.Log("Sound is Not Active");
            sc_GuiManager.gameObject.GetComponent<SC_AudioManager>().SetSound(false);
        }
    }

    /// <summary>
    /// Opens the on-screen keyboard with an empty message. isKeyBoardOpen marks that a chat message
    /// is being typed.
    /// </summary>
    public void OpenChat()
    {
        isKeyBoardOpen = true;
        msg = string.Empty;
        touchScreenKeyboard = TouchScreenKeyboard.Open(msg);
    }

    /// <summary>
    /// In online games, asks the opponent to double the bet with a private "DoubleTheBet" update
    /// and shows the waiting spinner. The rematch flag is cleared so that only the double-bet
    /// request is pending. Bot games go straight to a plain rematch.
    /// </summary>
    public void Btn_Buttons_EndGame_DoubleTheBetLogic()
    {
        PlaySound("Click");

        if (!getConstant().PlayingWithBot)
        {
            onEndGameMenu = false;
            IsDoubleAmount = true;
            waitingforRematchRequest = false;
            waitingforDoubleThebetRequest = true;

            sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(true);
            sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);
            sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Back"].SetActive(true);

            sc_GuiManager.unityObjects["Tab_Buttons_EndGame"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_EndGame"].SetActive(false);

            LastMessage = "DoubleTheBet";
            sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));

            Debug.Log("getConstant().App42opponent : " + getConstant().App42opponent + " FBID: " + userInfo.facebookId);
        }
        else
        {
            Btn_Buttons_EndGame_RematchLogic();
        }
    }
}
