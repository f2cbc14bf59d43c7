/*
 * Handles the end of a match, rematch and leave buttons, win and tie checks on the board, turn
 * switching, currency updates, and result callbacks from the AppWarp and App42 multiplayer
 * services. Button handlers change shared engine state such as isRematch, onEndGameMenu, IsHost
 * and CurrentStateMachine, toggle GUI objects by name through sc_GuiManager.unityObjects, and tell
 * the opponent what happened by sending short text messages such as "Rematch" or "Rematch
 * Accepted" with sendPrivateUpdate. In the rematch paths, only the host calls FirstOnGameStarted,
 * which picks who moves first and sends that choice to the opponent. IsWin looks along four lines
 * through the coin just placed on a 6-row by 7-column gameMatrix. The network callbacks share
 * Attempts_Counter, retrying up to three times before they show an error and return to a menu.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using System.Collections.Generic;
using System;
using System.Linq;
public partial class SC_ForInALine_GameEngine : MonoBehaviour
{
    /// <summary>
    /// Tears down a finished or abandoned match and returns to the lobby. It clears the board,
    /// resets the match flags, opponent identity, room id, bet, pot and opponent picture, and
    /// resets the bot fields when the opponent was the bot. Facebook users rejoin the AppWarp lobby
    /// first; guests do not.
    /// </summary>
    public void EndGame()
    {
        CleanGameBoard();
        if (userType == Constants.UserType.Facebook)
        {
            sc_AppWarpKit.JoinToLoby();
        }
        onEndGameMenu = false;
        RandomOpponentPressed = false;
        isGameStarted = false;
        getConstant().IsHost = false;
        GameOver = false;
        isRematch = false;
        IsTimerActive = false;
        sc_GuiManager.unityObjects["Txt_Gui_ChatText"].SetActive(false);
        getConstant().App42opponent = String.Empty;
        getConstant().Opponent = string.Empty;
        fabebookPicURL.Remove("LoginEmail");
        getConstant().RoomID = string.Empty;
        getConstant().CurrentRoomBet = 0;
        // Resetting the opponent picture to guestTexture keeps the previous opponent's picture
        // from showing in the next match.
        OpponentPicture = guestTexture;
        TotalPotForRoom = 0;

        // The bot fields are reset only when the match just ended was against the bot, so human
        // matches leave bootPlayed and bootState as they were.
        if (getConstant().PlayingWithBot)
        {
            getConstant().PlayingWithBot = false;
            bootPlayed = false;
            bootState = Constants.botState.Default;
        }

        GoToLobby();
    }

    /// <summary>
    /// Cancels a rematch this player has already asked for. It puts the end-game menu back, hides
    /// the rematch panels and the back button, and sends "Rematch Canceled" so the opponent stops
    /// waiting for an answer.
    /// </summary>
    public void Btn_Buttons_EndGame_Back()
    {
        PlaySound("Click");
        isRematch = false;
        inGame = false;
        onEndGameMenu = true;

        // Undoes a doubled bet. UpdateAfterBet sets the pot to twice the bet, so the bet equals
        // the pot only after it has been doubled. Example: with a bet of 50 and a pot of 100, a
        // doubled bet of 100 matches the pot and is halved back to 50. A bet that was never
        // doubled stays at 50 because 50 does not equal 100.
        if (IsDoubleAmount)
        {
            IsDoubleAmount = false;
            if (getConstant().CurrentRoomBet == TotalPotForRoom)
                getConstant().CurrentRoomBet /= 2;
        }

        CurrentStateMachine = stateMachine.EndGameMenu;
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_Rematch"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_Rematch"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Back"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_EndGame"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_EndGame"].SetActive(true);
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
        LastMessage = "Rematch Canceled";
        sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));
    }

    /// <summary>
    /// Leaving works differently for each side. A client that is not the host leaves the AppWarp
    /// room itself and goes into the Waiting state, showing the back button and the loading
    /// overlay. The host does not leave. It only sends "End Game" to the opponent.
    /// </summary>
    public void Btn_Buttons_EndGame_LeaveLogic()
    {
        PlaySound("Click");
        if (!getConstant().IsHost)
        {
            sc_AppWarpKit.LeaveFromRoom(getConstant().RoomID);
            CurrentStateMachine = stateMachine.Waiting;
            sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(true);
            sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);
        }
        else
        {
            LastMessage = "End Game";
            sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));
        }
    }

    /// <summary>
    /// Starts a rematch request from the end-game menu. The end-game panels are hidden and the
    /// loading overlay is shown. Against a human opponent, the client marks that it is waiting for
    /// a rematch answer and sends "Rematch". The host also picks the first mover right away, so
    /// that choice is sent in the same step. Against the bot no rematch is offered, and the flow
    /// goes to GoToLobbyIenumerator.
    /// </summary>
    public void Btn_Buttons_EndGame_RematchLogic()
    {
        PlaySound("Click");
        onEndGameMenu = false;
        sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(true);
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Buttons_EndGame"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_EndGame"].SetActive(false);
        sc_GuiManager.unityObjects["Tex_Gui_DrawLine"].GetComponent<MeshRenderer>().enabled = false;



        // A rematch with the bot is never accepted. After a short delay the player sees the
        // opponent-rejected message and the match is ended.
        if (getConstant().PlayingWithBot == false)
        {
            waitingforRematchRequest = true;
            waitingforDoubleThebetRequest = false;
            sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Back"].SetActive(true);
            LastMessage = "Rematch";
            sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));
            if (getConstant().IsHost == true)
            {
                FirstOnGameStarted();
            }
        }
        else if (getConstant().PlayingWithBot == true)
        {
            StartCoroutine(GoToLobbyIenumerator());
        }
    }
    /// <summary>
    /// Waits 2 seconds and then shows the OpponentRejected message, whatever the local constant is
    /// named. It then calls EndGame, which sends the player back to the lobby.
    /// </summary>
    private IEnumerator GoToLobbyIenumerator()
    {
        Debug.Log("GoToLobbyIenumerator");
        yield return new WaitForSeconds(2f);
        const int internetError = (int)Constants.MessageCode.OpponentRejected;
        ErrorMessage = (Constants.MessageCode)internetError;
        // ShowMsgBox runs as its own coroutine, so EndGame is called without waiting for that
        // coroutine to finish.
        StartCoroutine(ShowMsgBox((Constants.MessageCode)internetError));
        EndGame();
    }

    /// <summary>
    /// Accepts the opponent's rematch offer. When IsDoubleAmount is set, the room bet is doubled
    /// here, for example from 50 to 100. Btn_Buttons_EndGame_Back halves it back only while it
    /// still equals the pot. The client goes to the OnGame state with isGameStarted still false and
    /// sends "Rematch Accepted". If this side is the host, it also picks the first mover.
    /// </summary>
    public void Btn_Buttons_Rematch_AcceptLogic()
    {
        PlaySound("Click");
        if (IsDoubleAmount)
        {
            getConstant().CurrentRoomBet *= 2;
        }
        isRematch = true;
        isGameStarted = false;
        onEndGameMenu = false;
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Buttons_Rematch"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_Rematch"].SetActive(false);
        sc_GuiManager.unityObjects["Txt_Gui_ChatText"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Back"].SetActive(true);
        sc_GuiManager.unityObjects["Tex_Gui_DrawLine"].GetComponent<MeshRenderer>().enabled = false;
        CurrentStateMachine = stateMachine.OnGame;
        LastMessage = "Rematch Accepted";
        sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));
        if (getConstant().IsHost == true)
        {
            FirstOnGameStarted();
        }
    }

    /// <summary>
    /// Declines the opponent's rematch offer. It clears the double-bet flag, hides the rematch
    /// panels and shows the loading overlay, then runs the normal leave logic. A client that is not
    /// the host leaves the room. The host sends "End Game" and stays in the Waiting state set here.
    /// </summary>
    public void Btn_Buttons_Rematch_DeclineLogic()
    {
        PlaySound("Click");
        if (IsDoubleAmount)
        {
            IsDoubleAmount = false;
        }
        sc_GuiManager.unityObjects["Tab_Buttons_Rematch"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_Rematch"].SetActive(false);
        CurrentStateMachine = stateMachine.Waiting;
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);
        Btn_Buttons_EndGame_LeaveLogic();
    }

    /// <summary>
    /// Backs out of a waiting screen. BackPressed is checked by onConnectToAppWarp and
    /// onCreatedUserApp42, so once it is set, connection results that arrive late are ignored. From
    /// the main menu the client only returns there. Otherwise, a host that created the room deletes
    /// it before going to the lobby.
    /// </summary>
    public void Btn_Buttons_Waiting_BackLogic()
    {
        PlaySound("Click");
        BackPressed = true;
        isWaiting = false;
        sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(false);
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
        if (inMainMenu)
        {
            CurrentStateMachine = stateMachine.MainMenu;
            sc_GuiManager.unityObjects["Tab_Buttons_Menu_MainMenu"].SetActive(true);
            sc_GuiManager.unityObjects["Tab_Gui_Menu_MainMenu"].SetActive(true);
        }
        else
        {
            if (isRoomCreated == true && getConstant().IsHost == true)
            {
                sc_AppWarpKit.DeleteRoom(getConstant().RoomID);
            }
            GoToLobby();
        }

    }

    /// <summary>
    /// Prepares the board for a new round. If the round is a rematch, the client also clears the
    /// rematch and double-bet flags and gives the coin colors out again. The host gets yellow and
    /// the other side gets red, as in OnCreateRoomDone. In every case it clears the board and the
    /// chat text, zeroes the pot, clears GameOver, and starts the turn timer from the current time.
    /// </summary>
    public void RestartGame()
    {
        Debug.Log("RestartGameis Rematch : " + isRematch);
        if (isRematch)
        {
            IsDoubleAmount = false;
            sc_GuiManager.unityObjects["Tab_Buttons_Rematch"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_Rematch"].SetActive(false);
            isRematch = false;
            waitingforRematchRequest = false;
            waitingforDoubleThebetRequest = false;
            if (getConstant().IsHost)
                currentCoinColor = DefinedVars.CoinColor.YellowCoin;
            else
                currentCoinColor = DefinedVars.CoinColor.RedCoin;
        }
        CleanGameBoard();
        Debug.Log(sc_GuiManager);
        IsTimerActive = true;
        isGameStarted = true;
        // currentTime is the starting point of the turn timer, so the new round's first turn is
        // timed from this moment.
        currentTime = Time.time;
        onEndGameMenu = false;
        TotalPotForRoom = 0;
        sc_GuiManager.unityObjects["Txt_Gui_ChatText"].GetComponent<SpriteText>().Text = string.Empty;
        GameOver = false;
    }

    /// <summary>
    /// Treats the board as full when no column has room left. A column still has room when
    /// its top cell (row 0 of gameMatrix) is empty. The method scans all 7 columns and stops at
    /// the first open one.
    /// </summary>
    public bool isTie()
    {
        bool tie = true;
        for (int i = 0; i < 7; i++)
        {
            if (gameMatrix[0, i] == DefinedVars.CoinColor.Default)
            {
                tie = false;
                break;
            }
        }
        return tie;
    }

    /// <summary>
    /// Reports whether the coin at (_Row, _Col) completes four in a row for currentCoinColor. The
    /// placed cell itself is not read; it is always counted as 1. Because the check compares
    /// against currentCoinColor, it has to run before ChangeTurn switches the color. Four axes are
    /// tried in order: vertical, horizontal, the diagonal where row and column rise together, and
    /// the other diagonal. On each axis the run is counted up to three steps each way, stopping at
    /// the first cell that does not match or at the board edge (rows 0-5, columns 0-6).
    /// </summary>
    public bool IsWin(int _Row, int _Col)
    {
        // winPosList collects the cells counted so far. When the method returns true, it holds
        // exactly the cells of the axis that won.
        winPosList = new List<KeyValuePair<int, int>>();
        winPosList.Add(new KeyValuePair<int, int>(_Row, _Col));
        int inARowCounter = 1;
        if (_Row + 1 < 6)
        {
            if (gameMatrix[_Row + 1, _Col] == currentCoinColor)
            {
                winPosList.Add(new KeyValuePair<int, int>(_Row + 1, _Col));
                inARowCounter++;
                if (_Row + 2 < 6)
                {
                    if (gameMatrix[_Row + 2, _Col] == currentCoinColor)
                    {
                        winPosList.Add(new KeyValuePair<int, int>(_Row + 2, _Col));
                        inARowCounter++;
                        if (_Row + 3 < 6)
                        {
                            if (gameMatrix[_Row + 3, _Col] == currentCoinColor)
                            {
                                winPosList.Add(new KeyValuePair<int, int>(_Row + 3, _Col));
                                inARowCounter++;
                            }
                        }
                    }
                }
            }
        }
        if (_Row - 1 >= 0)
        {
            if (gameMatrix[_Row - 1, _Col] == currentCoinColor)
            {
                winPosList.Add(new KeyValuePair<int, int>(_Row - 1, _Col));
                inARowCounter++;
                if (_Row - 2 >= 0)
                {
                    if (gameMatrix[_Row - 2, _Col] == currentCoinColor)
                    {
                        winPosList.Add(new KeyValuePair<int, int>(_Row - 2, _Col));
                        inARowCounter++;
                        if (_Row - 3 >= 0)
                        {
                            if (gameMatrix[_Row - 3, _Col] == currentCoinColor)
                            {
                                winPosList.Add(new KeyValuePair<int, int>(_Row - 3, _Col));
                                inARowCounter++;
                            }
                        }
                    }
                }
            }
        }
        // The count on one axis can reach 7 (three each way plus the placed coin), so the test is
        // >= 4 rather than == 4. Example: a coin at (5,3) with matching coins at (5,4), (5,2) and
        // (5,1) gives a horizontal count of 4, and winPosList becomes (5,3), (5,4), (5,2), (5,1).
        if (inARowCounter >= 4)
        {
            return true;
        }
        else
        {
            // Each new axis starts a fresh list and a count of 1, so cells from an axis that
            // failed never mix into a later win.
            winPosList = new List<KeyValuePair<int, int>>();
            winPosList.Add(new KeyValuePair<int, int>(_Row, _Col));
            inARowCounter = 1;
            if (_Col + 1 < 7)
            {
                if (gameMatrix[_Row, _Col + 1] == currentCoinColor)
                {
                    winPosList.Add(new KeyValuePair<int, int>(_Row, _Col + 1));
                    inARowCounter++;
                    if (_Col + 2 < 7)
                    {
                        if (gameMatrix[_Row, _Col + 2] == currentCoinColor)
                        {
                            winPosList.Add(new KeyValuePair<int, int>(_Row, _Col + 2));
                            inARowCounter++;
                            if (_Col + 3 < 7)
                            {
                                if (gameMatrix[_Row, _Col + 3] == currentCoinColor)
                                {
                                    winPosList.Add(new KeyValuePair<int, int>(_Row, _Col + 3));
                                    inARowCounter++;
                                }
                            }
                        }
                    }
                }
            }
            if (_Col - 1 >= 0)
            {

                if (gameMatrix[_Row, _Col - 1] == currentCoinColor)
                {
                    winPosList.Add(new KeyValuePair<int, int>(_Row, _Col - 1));
                    inARowCounter++;
                    if (_Col - 2 >= 0)
                    {
                        if (gameMatrix[_Row, _Col - 2] == currentCoinColor)
                        {
                            winPosList.Add(new KeyValuePair<int, int>(_Row, _Col - 2));
                            inARowCounter++;
                            if (_Col - 3 >= 0)
                            {
                                if (gameMatrix[_Row, _Col - 3] == currentCoinColor)
                                {
                                    winPosList.Add(new KeyValuePair<int, int>(_Row, _Col - 3));
                                    inARowCounter++;
                                }
                            }
                        }
                    }
                }
            }
            if (inARowCounter >= 4)
            {
                return true;
            }
            else
            {
                winPosList = new List<KeyValuePair<int, int>>();
                winPosList.Add(new KeyValuePair<int, int>(_Row, _Col));
                inARowCounter = 1;
                // First diagonal: row and column both go up in one direction and both go down in
                // the other.
                if (_Col + 1 < 7 && _Row + 1 < 6)
                {
                    if (gameMatrix[_Row + 1, _Col + 1] == currentCoinColor)
                    {
                        winPosList.Add(new KeyValuePair<int, int>(_Row + 1, _Col + 1));
                        inARowCounter++;
                        if (_Col + 2 < 7 && _Row + 2 < 6)
                        {
                            if (gameMatrix[_Row + 2, _Col + 2] == currentCoinColor)
                            {
                                winPosList.Add(new KeyValuePair<int, int>(_Row + 2, _Col + 2));
                                inARowCounter++;
                                if (_Col + 3 < 7 && _Row + 3 < 6)
                                {
                                    if (gameMatrix[_Row + 3, _Col + 3] == currentCoinColor)
                                    {
                                        winPosList.Add(new KeyValuePair<int, int>(_Row + 3, _Col + 3));
                                        inARowCounter++;
                                    }
                                }

                            }
                        }
                    }
                }
                if (_Col - 1 >= 0 && _Row - 1 >= 0)
                {

                    if (gameMatrix[_Row - 1, _Col - 1] == currentCoinColor)
                    {
                        winPosList.Add(new KeyValuePair<int, int>(_Row - 1, _Col - 1));
                        inARowCounter++;
                        if (_Col - 2 >= 0 && _Row - 2 >= 0)
                        {
                            if (gameMatrix[_Row - 2, _Col - 2] == currentCoinColor)
                            {
                                winPosList.Add(new KeyValuePair<int, int>(_Row - 2, _Col - 2));
                                inARowCounter++;
                                if (_Col - 3 >= 0 && _Row - 3 >= 0)
                                {
                                    if (gameMatrix[_Row - 3, _Col - 3] == currentCoinColor)
                                    {
                                        winPosList.Add(new KeyValuePair<int, int>(_Row - 3, _Col - 3));
                                        inARowCounter++;
                                    }
                                }

                            }
                        }
                    }
                }
                if (inARowCounter >= 4)
                {
                    return true;
                }
                else
                {
                    winPosList = new List<KeyValuePair<int, int>>();
                    winPosList.Add(new KeyValuePair<int, int>(_Row, _Col));
                    inARowCounter = 1;
                    // Second diagonal: the row goes down while the column goes up, and the reverse
                    // in the other direction.
                    if (_Col + 1 < 7 && _Row - 1 >= 0)
                    {
                        if (gameMatrix[_Row - 1, _Col + 1] == currentCoinColor)
                        {
                            winPosList.Add(new KeyValuePair<int, int>(_Row - 1, _Col + 1));
                            inARowCounter++;
                            if (_Col + 2 < 7 && _Row - 2 >= 0)
                            {
                                if (gameMatrix[_Row - 2, _Col + 2] == currentCoinColor)
                                {
                                    winPosList.Add(new KeyValuePair<int, int>(_Row - 2, _Col + 2));
                                    inARowCounter++;
                                    if (_Col + 3 < 7 && _Row - 3 >= 0)
                                    {
                                        if (gameMatrix[_Row - 3, _Col + 3] == currentCoinColor)
                                        {
                                            winPosList.Add(new KeyValuePair<int, int>(_Row - 3, _Col + 3));
                                            inARowCounter++;
                                        }
                                    }

                                }
                            }
                        }
                    }
                    if (_Col - 1 >= 0 && _Row + 1 < 6)
                    {

                        if (gameMatrix[_Row + 1, _Col - 1] == currentCoinColor)
                        {
                            winPosList.Add(new KeyValuePair<int, int>(_Row + 1, _Col - 1));
                            inARowCounter++;
                            if (_Col - 2 >= 0 && _Row + 2 < 6)
                            {
                                if (gameMatrix[_Row + 2, _Col - 2] == currentCoinColor)
                                {
                                    winPosList.Add(new KeyValuePair<int, int>(_Row + 2, _Col - 2));
                                    inARowCounter++;
                                    if (_Col - 3 >= 0 && _Row + 3 < 6)
                                    {
                                        if (gameMatrix[_Row + 3, _Col - 3] == currentCoinColor)
                                        {
                                            winPosList.Add(new KeyValuePair<int, int>(_Row + 3, _Col - 3));
                                            inARowCounter++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (inARowCounter >= 4)
                    {
                        return true;
                    }
                }
            }
        }
        // When no axis reaches four, winPosList is left holding the partial run from the last
        // diagonal checked.
        return false;
    }

    public Constants getConstant()
    {
        return constants;
    }

    /// <summary>
    /// The argument is inverted: true hides the seven column buttons Btn_Col00 to Btn_Col06, so no
    /// coin can be dropped, and false shows them again.
    /// </summary>
    public void LockGameBoard(bool state)
    {
        sc_GuiManager.unityObjects["Btn_Col00"].SetActive(!state);
        sc_GuiManager.unityObjects["Btn_Col01"].SetActive(!state);
        sc_GuiManager.unityObjects["Btn_Col02"].SetActive(!state);
        sc_GuiManager.unityObjects["Btn_Col03"].SetActive(!state);
        sc_GuiManager.unityObjects["Btn_Col04"].SetActive(!state);
        sc_GuiManager.unityObjects["Btn_Col05"].SetActive(!state);
        sc_GuiManager.unityObjects["Btn_Col06"].SetActive(!state);
    }

    /// <summary>
    /// Rebuilds the room property set for a new room from the bet amount. It starts from an empty
    /// set, adds the bet, the user limits, MoneyState, the private flag and the current RoomID, and
    /// then logs every entry. Most values are stored as strings, but IsPrivate is added as a bool
    /// and MoneyState is added as it is.
    /// </summary>
    public void setRoomPropertyByBet(int currentAmount, bool isPrivateroom)
    {
        roomProperties.Clear();
        Debug.Log("im here on setRoomPropertyByBet");
        roomProperties.Add("RoomBet", currentAmount.ToString());
        roomProperties.Add("MinUser", 1.ToString());
        roomProperties.Add("Maxuser", 2.ToString());
        roomProperties.Add("monsyState", MoneyState);
        roomProperties.Add("IsPrivate", isPrivateroom);
        roomProperties.Add("RoomID", getConstant().RoomID);
        PrintRoomProperties();
    }

    /// <summary>
    /// Only logs both balances; no stored value changes here.
    /// </summary>
    public void UpdateCurrentBalance(string VirtualCurrency, string RealCurrency)
    {
        Debug.Log("RealCurrency: " + RealCurrency + ", Virtual Currency: " + VirtualCurrency);
    }

    /// <summary>
    /// int.Parse throws a FormatException if the text is not a whole number, and in that case
    /// neither balance field is updated. The shown total money then becomes the virtual balance,
    /// and the lobby money box is redrawn with a "$" suffix.
    /// </summary>
    public void UpdateVirtualCurrency(string _VirtualCurrency)
    {
        Debug.Log("_VirtualCurrency: " + _VirtualCurrency);
        getConstant().getTotalVirtualMoney = int.Parse(_VirtualCurrency);
        getConstant().getTotalMoney = getConstant().getTotalVirtualMoney;
        sc_GuiManager.unityObjects["Txt_Gui_Lobby_MoneyBox"].GetComponent<SpriteText>().Text = getConstant().getTotalMoney.ToString() + "$";
    }

    /// <summary>
    /// Sets the total money to the real balance, so getTotalMoney shows whichever balance was
    /// updated last. While the player is on the Money screen, the new real balance is also passed
    /// to OnConfirmResponse as a successful confirmation.
    /// </summary>
    public void UpdateRealCurrency(string _RealCurrency)
    {
        Debug.Log("UpdateRealCurrency: " + _RealCurrency);
        getConstant().getTotalRealMoney = int.Parse(_RealCurrency);
        getConstant().getTotalMoney = getConstant().getTotalRealMoney;
        if (CurrentStateMachine == stateMachine.Money)
        {
            OnConfirmResponse("True", getConstant().getTotalRealMoney.ToString(), string.Empty);
        }

    }

    public void PrintRoomProperties()
    {
        foreach (var item in roomProperties)
        {
            Debug.Log(item + "\n");
        }
    }

    public float TimePerTurn { get { return timerPerTurn; } }
    public bool CanPlay { get { return canPlay; } set { canPlay = value; } }
    public bool IsTimerActive { get { return isTimerActive; } set { isTimerActive = value; } }
    public bool IsCurrentPlayerMovment { get { return CurrentPlayerMovment; } set { CurrentPlayerMovment = value; } }
    public bool GameOver { get { return gameOver; } set { gameOver = value; } }

    /// <summary>
    /// Applies a turn change in one step. It sets the move and play flags, locks or unlocks the
    /// board, restarts the turn timer, and sets the two turn indicators. Both indicators are
    /// switched on first, and every branch then switches one of them off, so exactly one stays
    /// visible. When changeCurrentCoin is true, the color flips: yellow goes to red and the right
    /// indicator is shown, and red goes to yellow and the left indicator is shown. Otherwise
    /// CanPlay decides which indicator stays on for the current color.
    /// </summary>
    public void ChangeTurn(bool changeCurrentCoin, bool isCurrentPlayerMovment, bool canPlay, bool lockGameBoard)
    {
        IsCurrentPlayerMovment = isCurrentPlayerMovment;
        CanPlay = canPlay;
        LockGameBoard(lockGameBoard);
        currentTime = Time.time;
        IsTimerActive = true;
        sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerTurn"].SetActive(true);
        sc_GuiManager.unityObjects["Tex_Gui_RightPlayerTurn"].SetActive(true);
        if (currentCoinColor == DefinedVars.CoinColor.YellowCoin)
        {
            if (changeCurrentCoin)
            {
                currentCoinColor = DefinedVars.CoinColor.RedCoin;
                sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerTurn"].SetActive(false);
                sc_GuiManager.unityObjects["Tex_Gui_RightPlayerTurn"].SetActive(true);

            }
            else if (CanPlay)
            {
                sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerTurn"].SetActive(true);
                sc_GuiManager.unityObjects["Tex_Gui_RightPlayerTurn"].SetActive(false);
            }
            else
            {
                sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerTurn"].SetActive(false);
                sc_GuiManager.unityObjects["Tex_Gui_RightPlayerTurn"].SetActive(true);
            }
        }
        else
        {
            if (changeCurrentCoin)
            {
                currentCoinColor = DefinedVars.CoinColor.YellowCoin;
                sc_GuiManager.unityObjects["Tex_Gui_RightPlayerTurn"].SetActive(false);
                sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerTurn"].SetActive(true);

            }
            else if (CanPlay)
            {
                sc_GuiManager.unityObjects["Tex_Gui_RightPlayerTurn"].SetActive(true);
                sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerTurn"].SetActive(false);
            }
            else
            {
                sc_GuiManager.unityObjects["Tex_Gui_RightPlayerTurn"].SetActive(false);
                sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerTurn"].SetActive(true);
            }
        }
    }

    public bool isRematch { set { rematch = value; } get { return rematch; } }

    /// <summary>
    /// Picks who moves first from the parity of rand.Next(), which is never negative, so % 2 is
    /// only 0 or 1. An even number sets IsClientFirst to true and an odd number sets it to false.
    /// Against a human, the bool's text, "True" or "False", is sent to the opponent so both sides
    /// agree on the first mover. With the bot, the result stays local.
    /// </summary>
    public void FirstOnGameStarted()
    {
        int tempcurrenticks = getConstant().rand.Next();
        if (tempcurrenticks % 2 == 0)
        {
            getConstant().IsClientFirst = true;
        }
        else
        {
            getConstant().IsClientFirst = false;
        }
        if (getConstant().PlayingWithBot == false)
        {         
            LastMessage = getConstant().IsClientFirst.ToString();              
            sc_AppWarpKit.sendPrivateUpdate(getConstant().App42opponent, Constants.GetBytes(LastMessage));
        }
    }

    /// <summary>
    /// Takes the bet from this player's balance and counts the pot as both players' stakes.
    /// Example: a bet of 50 is subtracted and gives a pot of 100.
    /// </summary>
    public void UpdateAfterBet()
    {
        UpdateUserCurrency(getConstant().CurrentRoomBet, SC_DataBaseKit.CurrencyAction.Subtraction);
        TotalPotForRoom = (2 * getConstant().CurrentRoomBet);
    }

    /// <summary>
    /// Goes through RoomsFound one room per call. The post-increment in the request moves
    /// RoomsCounter on to the next room for the following call. Example: with two rooms found,
    /// calls one and two ask for the live info of rooms 0 and 1, and the third call sets
    /// lookForRoomAgain instead.
    /// </summary>
    public void CheckRooms()
    {
        if (RoomsCounter < RoomsFound.Count)
        {
            Debug.Log("CheckRooms  Counter is: " + RoomsCounter + " RoomNumber: " + RoomsFound[RoomsCounter]);
            sc_AppWarpKit.GetLiveRoomInfo("" + RoomsFound[RoomsCounter++]);
            Debug.Log("RoomCounter: " + RoomsCounter);
        }
        else
        {
            lookForRoomAgain = true;
        }

    }

    /// <summary>
    /// Handles the App42 user-creation result. The result is skipped if BackPressed or userDeleted
    /// is set, and in that case userDeleted is cleared, so only one result is skipped for a deleted
    /// user. Otherwise the response is cast to an App42 User, which throws InvalidCastException if
    /// it is any other type. A guest is then signed up keyed by the device's unique identifier. A
    /// Facebook user starts the CheckIfDownloadIsOver coroutine instead.
    /// </summary>
    public void onCreatedUserApp42(object respond)
    {
        Debug.Log(respond.GetType());
        if (!BackPressed && !userDeleted)
        {
            getConstant().IsConnectedToApp42 = true;
            com.shephertz.app42.paas.sdk.csharp.user.User myUser = (com.shephertz.app42.paas.sdk.csharp.user.User)respond;
            Debug.Log("getConstant().IsGuest: " + userType + " UserName : " + myUser.GetUserName());
            if (userType == Constants.UserType.Guest)
            {
                sc_DataBaseKit.SignUp("Connect4Friends", SystemInfo.deviceUniqueIdentifier, 100, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0);
            }
            else if (userType == Constants.UserType.Facebook)
            {
                StartCoroutine(CheckIfDownloadIsOver());
            }
        }
        else
            userDeleted = false;
    }

    /// <summary>
    /// Only logs the exception message; no state changes and no retry is made.
    /// </summary>
    public void OnExceptionFromApp42(Exception error)
    {
        Debug.Log("onConnectToApp42: " + error.Message);
    }

    /// <summary>
    /// A result of 0 means the lobby was joined. The shared Attempts_Counter is reset, the client
    /// is marked as in the lobby, and the virtual-money path opens unless the lobby or join-game
    /// menu is already showing. On failure, Attempts_Counter++ &lt; 3 allows three retries (counter
    /// 0, 1 and 2). The fourth failure shows an internet error and goes back to the main menu.
    /// </summary>
    public void OnJoinLobbyDone(com.shephertz.app42.gaming.multiplayer.client.events.LobbyEvent respond)
    {
        Debug.Log("OnJoinLobbyDone");
        Debug.Log("virtual : " + getConstant().getTotalVirtualMoney);
        if (respond.getResult() == 0)
        {
            Attempts_Counter = 0;
            inApp42Lobby = true;
            if (!inLobbyMenu && !inJoinGameMenu)
                Btn_Buttons_MoneyMenu_VirtualMoney();
        }
        else
        {
            if (Attempts_Counter++ < 3)
            {
                sc_AppWarpKit.JoinToLoby();
            }
            else
            {
                const int internetError = (int)Constants.MessageCode.InternetError;
                ErrorMessage = (Constants.MessageCode)internetError;
                StartCoroutine(ShowMsgBox((Constants.MessageCode)internetError));
                GoToMainMenu();
            }
        }
    }

    /// <summary>
    /// Handles the live lobby info in three cases. A result of 0 stores the joined users and then
    /// pulls this user's mail for the current MoneyState. A result of 5 shows an internet error and
    /// goes to the main menu. Any other result retries GetLiveLobbyInfo up to three times and then
    /// only shows a connection error, staying on the current screen. Mail is pulled only in the
    /// success case, which CheckRelevant tracks.
    /// </summary>
    public void OnGetLiveLobbyInfoDone(com.shephertz.app42.gaming.multiplayer.client.events.LiveRoomInfoEvent liveRoomInfoEvent)
    {
        bool CheckRelevant = true;
        if (liveRoomInfoEvent.getResult() == 0)
        {
            Attempts_Counter = 0;
            usersInLobby = liveRoomInfoEvent.getJoinedUsers();
            Debug.Log("usersInLobby: " + usersInLobby.Length);
        }
        else if (liveRoomInfoEvent.getResult() != 5)
        {
            CheckRelevant = false;
            if (Attempts_Counter++ < 3)
            {
                sc_AppWarpKit.GetLiveLobbyInfo();
            }
            else
            {
                const int lobbyInfoError = (int)Constants.MessageCode.ConnectionError;
                ErrorMessage = (Constants.MessageCode)lobbyInfoError;
                StartCoroutine(ShowMsgBox((Constants.MessageCode)lobbyInfoError));
            }
        }
        else if (liveRoomInfoEvent.getResult() == 5)
        {
            CheckRelevant = false;
            const int internetError = (int)Constants.MessageCode.InternetError;
            ErrorMessage = (Constants.MessageCode)internetError;
            StartCoroutine(ShowMsgBox((Constants.MessageCode)internetError));
            GoToMainMenu();
        }
        if (CheckRelevant)
        {
            sc_DataBaseKit.PullMail(userInfo.facebookId, "Connect4Friends", MoneyState.ToString());
        }
    }

    /// <summary>
    /// The opponent has paused. The client shows the disconnect message and the loading overlay,
    /// and locks the board if it is the local player's move, so no coin can be played while the
    /// opponent is away.
    /// </summary>
    public void OnUserPaused(string locid, bool isLobby, string username)
    {
        const int opponentDisconnect = (int)Constants.MessageCode.OpponentDisconnect;
        ErrorMessage = (Constants.MessageCode)opponentDisconnect;
        StartCoroutine(ShowMsgBox((Constants.MessageCode)opponentDisconnect));
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);
        if (CurrentPlayerMovment == true)
        {
            LockGameBoard(true);
        }
    }

    /// <summary>
    /// The opponent has resumed. The client shows the reconnect message and hides the loading
    /// overlay. If it is not the local player's move, ChangeTurn(false, false, false, true) puts
    /// back the waiting state: the color is unchanged, the local player cannot play, the board is
    /// locked, and the timer restarts. Otherwise the board the pause locked is unlocked.
    /// </summary>
    public void OnUserResumed(string locid, bool isLobby, string username)
    {
        const int opponentDisconnect = (int)Constants.MessageCode.OpponentConnect;
        ErrorMessage = (Constants.MessageCode)opponentDisconnect;
        StartCoroutine(ShowMsgBox((Constants.MessageCode)opponentDisconnect));
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
        if (CurrentPlayerMovment == false)
        {
            ChangeTurn(false, false, false, true);
        }
        else
        {
            LockGameBoard(false);
        }
    }

    /// <summary>
    /// Handles the AppWarp connect result, but only if the player has not backed out. A result of 0
    /// marks the client as connected. A Facebook user then joins the lobby, while a guest goes
    /// straight to the join-game menu with the bet slider set to 0. Result codes 9 and 8 each
    /// trigger their own AppWarp call. Any other result retries the connect up to three times, then
    /// shows an internet error and sends a guest to the lobby and a Facebook user to the main menu.
    /// </summary>
    public void onConnectToAppWarp(com.shephertz.app42.gaming.multiplayer.client.events.ConnectEvent eventObj)
    {
        Debug.Log("onConnectToAppWarp");
        Debug.Log("Result code " + eventObj.getResult());
        Debug.Log("virtual : " + getConstant().getTotalVirtualMoney);
        Debug.Log("User Name : " + getConstant().UserName);
        Debug.Log("is Guest : " + userType);
        if (!BackPressed)
        {
            if (eventObj.getResult() == 0)
            {
                Attempts_Counter = 0;
                getConstant().IsConnectedToAppWarp = true;
                Debug.Log("onConnectDone : " + eventObj.getResult());
                Debug.Log("isHost: " + getConstant().IsHost);
                Debug.Log("backpress: " + BackPressed);
                if (userType == Constants.UserType.Facebook)
                {
                    sc_AppWarpKit.JoinToLoby();
                }
                else if (userType == Constants.UserType.Guest)
                {
                    isWaiting = false;
                    inJoinGameMenu = true;
                    CurrentStateMachine = stateMachine.JoinGame;
                    NumberOfRelevantBets();
                    sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(false);
                    sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
                    sc_GuiManager.unityObjects["Tab_Buttons_Menu_JoinGame"].SetActive(true);
                    sc_GuiManager.unityObjects["Tab_Gui_Menu_JoinGame"].SetActive(true);
                    sc_GuiManager.unityObjects["Btn_Buttons_JoinGame_Back"].SetActive(true);
                    // The knob is moved only when the slider has one. The slider handler is called
                    // with 0f either way.
                    if (sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_MoneySlider"].GetComponent<UISlider>().GetKnob() != null)
                        sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_MoneySlider"].GetComponent<UISlider>().GetKnob().SetPosition(0f);
                    Btn_Buttons_Menu_JoinGame_MoneySlider(0f);
                }
            }
            else if (eventObj.getResult() == 9)
            {
                sc_AppWarpKit.RecoverConnection();
            }
            else if (eventObj.getResult() == 8)
            {
                sc_AppWarpKit.GetMovesHistory();
            }
            else
            {
                if (Attempts_Counter++ < 3)
                {
                    sc_AppWarpKit.connectToAppWarp(getConstant().UserName);

                }
                else
                {
                    const int internetError = (int)Constants.MessageCode.InternetError;
                    ErrorMessage = (Constants.MessageCode)internetError;
                    StartCoroutine(ShowMsgBox((Constants.MessageCode)internetError));
                    if (userType == Constants.UserType.Guest)
                    {
                        GoToLobby();
                    }
                    else if (userType == Constants.UserType.Facebook)
                    {
                        GoToMainMenu();
                    }
                }
            }
        }
    }

    /// <summary>
    /// A result of 0 marks the client as no longer connected to AppWarp. Any other result retries
    /// the disconnect up to three times, then shows an internet error and goes to the main menu.
    /// </summary>
    public void onDisconnectFromAppWarp(com.shephertz.app42.gaming.multiplayer.client.events.ConnectEvent eventObj)
    {
        if (eventObj.getResult() == 0)
        {
            Attempts_Counter = 0;
            Debug.Log("onDisconnectDone : SUCCESS");
            getConstant().IsConnectedToAppWarp = false;
        }
        else
        {
            if (Attempts_Counter++ < 3)
            {
                sc_AppWarpKit.DisconnectFromAppWarp();
            }
            else
            {
                const int internetError = (int)Constants.MessageCode.InternetError;
                ErrorMessage = (Constants.MessageCode)internetError;
                StartCoroutine(ShowMsgBox((Constants.MessageCode)internetError));
                GoToMainMenu();

            }
        }
    }

    /// <summary>
    /// On success, the client that created the room becomes its host with the yellow coin, stores
    /// the room id and joins the room. isRoomCreated lets Btn_Buttons_Waiting_BackLogic delete the
    /// room later. On any other result the client returns to the lobby.
    /// </summary>
    public void OnCreateRoomDone(com.shephertz.app42.gaming.multiplayer.client.events.RoomEvent eventObj)
    {
        if (eventObj.getResult() == 0)
        {
            Debug.Log("OnCreateRoomDone");
            isRoomCreated = true;
            getConstant().IsHost = true;
            currentCoinColor = DefinedVars.CoinColor.YellowCoin;
            Debug.Log("Room created, " + eventObj.getResult() + " room Owner " + eventObj.getData().getRoomOwner());
            Debug.Log("room id is:" + eventObj.getData().getId());
            getConstant().RoomID = eventObj.getData().getId();
            sc_AppWarpKit.JoinToRoom(getConstant().RoomID);
        }
        else
        {
            GoToLobby();
        }

    }

    /// <summary>
    /// Only logs; the result code in eventObj is not read.
    /// </summary>
    public void OnDeleteRoomDone(com.shephertz.app42.gaming.multiplayer.client.events.RoomEvent eventObj)
    {
        Debug.Log("room deleted");
    }
}
