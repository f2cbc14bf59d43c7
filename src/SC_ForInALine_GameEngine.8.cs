/*
 * Drives the dialogs, friend search and local play against the computer on a 6-row by 7-column
 * board, mostly by switching entries of the shared sc_GuiManager.unityObjects dictionary on and
 * off. Deleting a play request removes the same position from three collections that are kept in
 * step: the message-center list, FBRequestsToPlay and _pulledMail. A local game starts in
 * LocalGameStarted, which sets up the screen and then hands control to MakeMovesOnLocalGame. On
 * the computer's turn, MakeMove waits a few seconds, then scores the next free cell of every
 * non-full column by adding four direction scorers. It picks at random among the best-scoring
 * columns and passes the column to onMoveFromAI, which drops the coin. The scorers all write the
 * shared bootState field, which ResetToDefaultValues sets back together with the rest of the
 * session state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class SC_ForInALine_GameEngine : MonoBehaviour {

    /// <summary>
    /// Tabs the b_ delete mail confirmation_ cancel.
    /// </summary>
    public void Tab_Buttons_DeleteMailConfirmation_Cancel()
    {
        PlaySound("Click");

        // Turns off the lock collider together with this dialog's buttons and graphics; the
        // log-out dialog uses the same collider, so whichever dialog closes releases it.
        sc_GuiManager.unityObjects["Lock_Collider"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_DeleteMailConfirmation"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_DeleteMailConfirmation"].SetActive(false);
    }

    /// <summary>
    /// Tabs the b_ delete mail confirmation_ accept.
    /// </summary>
    public void Tab_Buttons_DeleteMailConfirmation_Accept()
    {
        PlaySound("Click");
        // ChoosenFriend is used as the mail position here, so it must hold a valid index into
        // _pulledMail when Accept is pressed; ResetToDefaultValues sets it to -1.
        Input_PlayRequests_DeleteMailLogic(ChoosenFriend);
    }

    /// <summary>
    /// Inputs the play requests_ delete mail logic.
    /// </summary>
    /// <param name="_selectedItem">_selected item.</param>
    public void Input_PlayRequests_DeleteMailLogic(int _selectedItem)
    {
        // The message-center items, FBRequestsToPlay and _pulledMail must stay parallel, so
        // position _selectedItem names the same mail in all three.
        Debug.Log("Input_PlayRequests_DeleteMailLogic, mail to delete: " + _pulledMail[_selectedItem].id);

        sl_MessageCenter_List.RemoveItem(_selectedItem, true, true);
        // The server delete reads the mail id from _pulledMail, so it has to run before that entry
        // is removed a few lines below.
        sc_DataBaseKit.DeleteMail(userInfo.facebookId, _pulledMail[_selectedItem].id, "Connect4Friends");
        FBRequestsToPlay.RemoveAt(_selectedItem);
        _pulledMail.RemoveAt(_selectedItem);
        // Items after the deleted one each move down by one place, so they are renamed to their
        // new index. For example, deleting item 2 of 5 renames the former items 3 and 4 to "2" and
        // "3".
        for (int i = _selectedItem; i < sl_MessageCenter_List.Count; i++)
        {
            (sl_MessageCenter_List.GetItem(i).gameObject).name = i.ToString();
        }
        // Both the lobby badge and the join-game badge show the number of requests that remain
        // after the removal.
        sc_GuiManager.unityObjects["Tab_Gui_Menu_Lobby_MessageBoxText"].GetComponent<SpriteText>().Text = FBRequestsToPlay.Count.ToString();
        sc_GuiManager.unityObjects["Tab_Gui_Menu_JoinGame_MessageBoxText"].GetComponent<SpriteText>().Text = FBRequestsToPlay.Count.ToString();
        // Closing goes through the cancel handler, so the dialog and lock collider are hidden the
        // same way as when the user cancels.
        Tab_Buttons_DeleteMailConfirmation_Cancel();
    }

    /// <summary>
    /// Logs out fb confirmation.
    /// </summary>
    public void LogOutfBConfirmation()
    {
        PlaySound("Click");
        // Shows the lock collider and the log-out dialog. Tab_Buttons_LogOutConfirmation_Cancel
        // turns off exactly these three objects again.
        sc_GuiManager.unityObjects["Lock_Collider"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Buttons_LogOutConfirmation"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_LogOutConfirmation"].SetActive(true);
    }

    /// <summary>
    /// Tabs the b_ log out confirmation_ cancel.
    /// </summary>
    public void Tab_Buttons_LogOutConfirmation_Cancel()
    {
        PlaySound("Click");
        sc_GuiManager.unityObjects["Lock_Collider"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_LogOutConfirmation"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_LogOutConfirmation"].SetActive(false);
    }

    /// <summary>
    /// Tabs the b_ log out confirmation_ accept.
    /// </summary>
    public void Tab_Buttons_LogOutConfirmation_Accept()
    {
        PlaySound("Click");
        FacebookKit.LogOut();
        // Setting isLoggedOut keeps ResetToDefaultValues from logging out a second time. It also
        // lets PlaySound play the click that follows the FacebookLoginLogic button.
        isLoggedOut = true;

        GoToMainMenu();
    }

    /// <summary>
    /// Tabs the b_ search friend.
    /// </summary>
    public void Tab_Buttons_SearchFriend()
    {
        keyboardState = DefinedVars.KeboardState.Password;
        isKeyBoardOpen = true;
        // While the field still shows the placeholder "Find friends...", the keyboard opens empty.
        // Otherwise it opens pre-filled with the current search text so it can be edited.
        if (sc_GuiManager.unityObjects["FB_FullName"].GetComponent<SpriteText>().Text.Equals("Find friends..."))
        {
            touchScreenKeyboard = TouchScreenKeyboard.Open(string.Empty);
        }
        else
        {
            touchScreenKeyboard = TouchScreenKeyboard.Open(sc_GuiManager.unityObjects["FB_FullName"].GetComponent<SpriteText>().Text);
        }
    }

    /// <summary>
    /// Finds the friends.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void FindFriends(string msg)
    {
        // A null or empty search does not filter anything; it shows the full invite list again.
        if (!string.IsNullOrEmpty(msg))
        {
            // Stops any earlier build of the matched list that is still running. Stopping by name
            // works because the coroutine is started by the same name string below.
            StopCoroutine("FindFriends_IEnumerator");
            List<int> allmatchedFriends = new List<int>();
            for (int i = 0; i < FBInvitableFriends.Count; i++)
            {
                // The match ignores case and looks for the text anywhere in the name, so "an"
                // matches "Dana". The list stores indices into FBInvitableFriends rather than the
                // names.
                if (FBInvitableFriends[i].UserName.ToLower().Contains(msg.ToLower()))
                {
                    allmatchedFriends.Add(i);
                }
            }
            // The old results are cleared before the new build starts, so items from two searches
            // never mix.
            FB_MatchedFriends_list.ClearList(true);
            StartCoroutine("FindFriends_IEnumerator", allmatchedFriends);
            sc_GuiManager.unityObjects["FB_List_Invite"].SetActive(false);
            sc_GuiManager.unityObjects["FB_MatchedFriends_list"].SetActive(true);
        }
        else
        {
            Btn_Buttons_Facebook_InviteList();
        }
    }

    /// <summary>
    /// Finds the friends_ I enumerator.
    /// </summary>
    /// <param name="matchedFriends">Matched friends.</param>
    private IEnumerator FindFriends_IEnumerator(List<int> matchedFriends)
    {
        // The template and the profile picture under FB_Invite are active only while items are
        // being created. If FindFriends stops this coroutine part-way, the lines after the loop do
        // not run, and both stay active until a later build finishes.
        InvitePrefab.SetActive(true);
        sc_GuiManager.unityObjects["FB_Invite"].gameObject.transform.FindChild("InviteablePlayerProfilePic").gameObject.SetActive(true);
        for (int i = 0; i < matchedFriends.Count; i++)
        {
            IUIListObject obj = FB_MatchedFriends_list.CreateItem(InvitePrefab);
            // Each item is named after the friend's index in FBInvitableFriends, not its place in
            // the matched list. For example, a second match that is friend 7 is named "7".
            obj.gameObject.name = matchedFriends[i].ToString();
            ((obj.gameObject.transform.FindChild("InvitablePlayerName"))).GetComponent<SpriteText>().Text = FBInvitableFriends[matchedFriends[i]].UserName;
            ((obj.gameObject.transform.FindChild("InviteButton"))).GetComponent<UIButton>().AddInputDelegate(Input_InviteFriends_Invite);
            // Creates one item per frame, so a long result list is spread over several frames.
            yield return null;
        }
        InvitePrefab.SetActive(false);
        sc_GuiManager.unityObjects["FB_Invite"].gameObject.transform.FindChild("InviteablePlayerProfilePic").gameObject.SetActive(false);
    }

    /// <summary>
    /// Tabs the buttons_ game request_ accept.
    /// </summary>
    public void Tab_Buttons_GameRequest_Accept()
    {
        PlaySound("Click");
        // Accepting sends "Accept" to the opponent as a private chat and then waits with the
        // loading graphic shown. LastMessage keeps the text that was sent.
        UserWasInvited = true;
        LastMessage = "Accept";
        sc_AppWarpKit.SendPrivateChat(getConstant().App42opponent, LastMessage);
        CurrentStateMachine = stateMachine.Waiting;
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);
    }

    /// <summary>
    /// Tabs the buttons_ game request_ decline.
    /// </summary>
    public void Tab_Buttons_GameRequest_Decline()
    {
        PlaySound("Click");
        // Declining sends "Decline" and goes straight back to the lobby without waiting for an
        // answer.
        LastMessage = "Decline";
        sc_AppWarpKit.SendPrivateChat(getConstant().App42opponent, LastMessage);
        GoToLobby();
    }

    /// <summary>
    /// Resets the notification badge.
    /// </summary>
    private void ResetNotificationBadge()
    {
    }

    /// <summary>
    /// Locals the game started.
    /// </summary>
    private void LocalGameStarted()
    {
        FirstOnGameStarted();
        isTimerActive = true;
        CurrentStateMachine = stateMachine.OnGame;
        isGameStarted = true;
        onEndGameMenu = false;
        sc_GuiManager.unityObjects["Tab_Gui_Game"].SetActive(true);
        RestartGame();
        UpdateAfterBet();
        sc_GuiManager.unityObjects["Tex_Gui_LeftPlayerBox"].SetActive(true);
        sc_GuiManager.unityObjects["Tex_Gui_RightPlayerBox"].SetActive(true);
        // Both player boxes show the same amount, the room bet followed by "$".
        sc_GuiManager.unityObjects["Txt_LeftPlayerBox"].GetComponent<SpriteText>().Text = getConstant().CurrentRoomBet + "$";
        sc_GuiManager.unityObjects["Txt_RightPlayerBox"].GetComponent<SpriteText>().Text = getConstant().CurrentRoomBet + "$";
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_JoinGame_Back"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Back"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_EndGame"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_EndGame"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_Game_Lose"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_Game_Tie"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_Game_Win"].SetActive(false);
        sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(false);
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
        sc_GuiManager.unityObjects["Tex_Gui_DrawLine"].renderer.enabled = false;

        Debug.Log("hey im here on gameStarted");
        Debug.Log("TotalMoney: " + getConstant().getTotalVirtualMoney + " gamble amount is : " + getConstant().CurrentRoomBet + "Total in pot " + TotalPotForRoom);
        sc_GuiManager.unityObjects["Tab_Buttons_Game"].SetActive(true);
        sc_GuiManager.unityObjects["Txt_Gui_ChatText"].SetActive(true);
        Debug.Log("getConstant().IsClientFirst " + getConstant().IsClientFirst);
        // Only Facebook and Guest users get a left-hand name here; for any other user type the
        // text stays as it was.
        if (userType == Constants.UserType.Facebook)
        {
            sc_GuiManager.unityObjects["Txt_LeftUserName"].GetComponent<SpriteText>().Text = userInfo.userName;
        }
        else if (userType == Constants.UserType.Guest)
        {
            sc_GuiManager.unityObjects["Txt_LeftUserName"].GetComponent<SpriteText>().Text = "Me(Guest)";
        }
        sc_GuiManager.unityObjects["Txt_RightUserName"].GetComponent<SpriteText>().Text = getConstant().Opponent;

        sc_GuiManager.unityObjects["Gui_LeftProfileTexture"].gameObject.renderer.material.mainTexture = profilePicture;
        sc_GuiManager.unityObjects["Gui_RightProfileTexture"].gameObject.renderer.material.mainTexture = OpponentPicture;
        // IsClientFirst decides which ChangeTurn call is made. MakeMovesOnLocalGame runs after it
        // and reads IsCurrentPlayerMovment to decide who moves first.
        if (getConstant().IsClientFirst)
        {
            ChangeTurn(false, true, true, false);
        }
        else
        {
            ChangeTurn(false, false, false, true);
        }
        MakeMovesOnLocalGame();
    }

    /// <summary>
    /// Makes the moves on local game.
    /// </summary>
    private void MakeMovesOnLocalGame()
    {
        // On the player's turn the coin colour becomes yellow and the code waits for input.
        // Otherwise the computer's move runs as a coroutine that reports its column to
        // onMoveFromAI.
        if (IsCurrentPlayerMovment)
        {
            currentCoinColor = DefinedVars.CoinColor.YellowCoin;
            bootPlayed = false;
        }
        else
        {
            StartCoroutine(MakeMove(gameMatrix, freeSpotIndex, onMoveFromAI));
        }
    }

    /// <summary>
    /// Ons the move from ai.
    /// </summary>
    /// <param name="moveIndex">Move index.</param>
    private void onMoveFromAI(int moveIndex)
    {
        // The coin colour is set to red before Btn_ColDropCoin, so the dropped coin takes the
        // computer's colour.
        canPlay = true;
        bootPlayed = true;
        currentCoinColor = DefinedVars.CoinColor.RedCoin;
        Debug.Log("onMoveFromAI : index: " + moveIndex + "can play " + canPlay + " bootPlayed " + bootPlayed + "currentCoinColor " + currentCoinColor);
        Debug.Log("CurrentPlayerMovment: " + CurrentPlayerMovment);
        Debug.Log("freespot of " + moveIndex + " " + freeSpotIndex[moveIndex]);
        Btn_ColDropCoin(moveIndex);
    }

    /// <summary>
    /// Makes the move.
    /// </summary>
    /// <returns>The move.</returns>
    /// <param name="CurrentBoard">Current board.</param>
    /// <param name="validColumns">Valid columns.</param>
    /// <param name="resault">Resault.</param>
    private IEnumerator MakeMove(DefinedVars.CoinColor[,] CurrentBoard, List<int> validColumns, Action<int> resault)
    {
        // The wait is 3 seconds plus up to 4 more. For example, NextDouble returning 0.5 gives 5
        // seconds.
        System.Random rand = new System.Random();
        double delay = 3 + (rand.NextDouble() * 4);
        yield return new WaitForSeconds((float)delay);//wait or it will be too fast, 
        List<int> bestMoves = new List<int>();
        // MaxScore starts at 0 and scores are never negative, so every non-full column gets into
        // bestMoves at least as a tie. The list is empty only when every column is full, and the
        // pick at the end needs at least one entry.
        int TotalScore = 0, MaxScore = 0;
        // freeSpotIndex[i] counts the coins in column i. A count of 6 means the column is full and
        // is skipped.
        for (int i = 0; i < freeSpotIndex.Count; i++)
        {
            int row = freeSpotIndex[i];
            if (row < 6)
            {
                int col = i;
                // Row 5 is the bottom of the board, so the next free cell is 5 minus the coin
                // count. For example, a column holding 2 coins gives row 3.
                row = 5 - row;
                TotalScore = GetTotalScorePerIndex(CurrentBoard, row, col);
                // A higher score replaces the candidates and an equal score joins them. For
                // example, column scores 4, 9, 9 leave bestMoves holding 1 and 2.
                if (TotalScore > MaxScore)
                {
                    MaxScore = TotalScore;
                    bestMoves.Clear();
                    bestMoves.Add(i);
                }
                else if (TotalScore == MaxScore)
                {
                    bestMoves.Add(i);
                }
            }
            // Scores one column per frame, so the scan is spread over several frames.
            yield return null;
        }
        // The int form of Random.Range excludes its upper bound, so any entry of bestMoves can be
        // chosen.
        resault(bestMoves[UnityEngine.Random.Range(0, bestMoves.Count)]);
    }

    /// <summary>
    /// Gets the total score per index.
    /// </summary>
    /// <returns>The total score per index.</returns>
    /// <param name="Board">Board.</param>
    /// <param name="row">Row.</param>
    /// <param name="col">Col.</param>
    private int GetTotalScorePerIndex(DefinedVars.CoinColor[,] Board, int row, int col)
    {
        // Adds up the horizontal, vertical and both diagonal scores. A direction that returns 2000
        // or 1000 outweighs the ordinary per-coin points.
        int TotalScore = 0;
        TotalScore += GetLeftRightScore(Board, row, col);
        TotalScore += GetUpScore(Board, row, col);
        TotalScore += GetRightDiagonalScore(Board, row, col);
        TotalScore += GetLeftDiagonalScore(Board, row, col);
        return TotalScore;
    }

    /// <summary>
    /// Gets the left right score.
    /// </summary>
    /// <returns>The left right score.</returns>
    /// <param name="Board">Board.</param>
    /// <param name="row">Row.</param>
    /// <param name="col">Col.</param>
    private int GetLeftRightScore(DefinedVars.CoinColor[,] Board, int row, int col)
    {
        int score = 0;
        int TotalScore = 0;

        int i = 0, j = 0;

        // Windows of four cells in this row start from col-3 to col, clamped to columns 0..6. For
        // example, col 1 gives starts 0 and 1, and col 5 gives starts 2 and 3.
        i = Math.Max(0, col - 3);
        j = Math.Min((col + 3), 6);
        Debug.Log("GetLeftRightScore : Row = " + row + " col = " + col + "  i = " + i + " j = " + j);
        for (int x = i; x <= j - 3; x++)
        {
            score = 0; int count = 0; bool flag = false;
            // bootState is a class field, so every scorer leaves it changed for other code. It
            // records which colour the current window started with.
            bootState = Constants.botState.Default;
            for (int y = 0; y <= 3; y++)
            {
                // In each window the first coin fixes the colour. Each red adds 5 and each yellow
                // adds 4, and a coin of the other colour sets the window to 0 and stops it.
                if (Board[row, y + x] == DefinedVars.CoinColor.RedCoin)
                {
                    if (bootState == Constants.botState.Default)
                    {
                        bootState = Constants.botState.LookForRed;
                        score += 5;
                        count++;
                    }
                    else if (bootState == Constants.botState.LookForRed)
                    {
                        // The window holds the empty cell being scored, so a third red coin means
                        // a coin here completes four. The method then returns 2000 at once,
                        // skipping the rest.
                        if (++count == 3)
                            if(flag == false)
                                return 2000;
                        score += 5;
                    }
                    else
                    {
                        score = 0;
                        break;
                    }
                }
                else if (Board[row, y + x] == DefinedVars.CoinColor.YellowCoin)
                {
                    if (bootState == Constants.botState.Default)
                    {
                        bootState = Constants.botState.LooKForYellow;
                        score += 4;
                        count++;
                    }
                    else if (bootState == Constants.botState.LooKForYellow)
                    {
                        // A third yellow coin in the window returns 1000, which is ranked below
                        // the 2000 for red.
                        if (++count == 3)
                            if(flag == false)
                                return 1000;
                        score += 4;
                    }
                    else
                    {
                        score = 0;
                        break;
                    }
                }
                else
                {// free score 
                    // flag is set when an empty cell seen earlier in the window has an empty cell
                    // below it. In that case a third matching coin is scored as ordinary points
                    // instead of returning early.
                    if(row <= 4)
                        if (Board[row + 1, y + x] == DefinedVars.CoinColor.Default)
                            flag = true;
                }
            }
            TotalScore += score;
        }
        return TotalScore;
    }

    /// <summary>
    /// Gets the up score.
    /// </summary>
    /// <returns>The up score.</returns>
    /// <param name="Board">Board.</param>
    /// <param name="row">Row.</param>
    /// <param name="col">Col.</param>
    private int GetUpScore(DefinedVars.CoinColor[,] Board, int row, int col)
    {
        int score = 0;
        int TotalScore = 0;

        int i = 0, j = 0;
        // The vertical windows run upward from row i, which starts at most three rows below the
        // cell and is clamped to row 5. For example, row 2 gives windows over rows 5..2 and 4..1.
        i = Math.Min((row + 3), 5);
        j = Math.Max(0, row - 3);
        Debug.Log("GetUpScore : Row = " + row + " col = " + col + "  i = " + i + " j = " + j);
        // x and i move toward each other, so the loop ends once the window would no longer include
        // the cell.
        for (int x = j; x <= i - 3; x++, i--)
        {
            // Nothing in this method sets flag, so three matching coins in a window always return
            // early.
            score = 0; int count = 0; bool flag = false;
            bootState = Constants.botState.Default;
            for (int y = 0; y <= 3; y++)
            {
                if (Board[i - y, col] == DefinedVars.CoinColor.RedCoin)
                {
                    if (bootState == Constants.botState.Default)
                    {
                        bootState = Constants.botState.LookForRed;
                        score += 5;
                        count++;
                    }
                    else if (bootState == Constants.botState.LookForRed)
                    {
                        if (++count == 3)
                            if(flag == false)
                                return 2000;

                        score += 5;
                    }
                    else
                    {
                        score = 0;
                        break;
                    }
                }
                else if (Board[i - y, col] == DefinedVars.CoinColor.YellowCoin)
                {
                    if (bootState == Constants.botState.Default)
                    {
                        bootState = Constants.botState.LooKForYellow;
                        score += 4;
                        count++;
                    }
                    else if (bootState == Constants.botState.LooKForYellow)
                    {
                        if (++count == 3)
                            if(flag == false)
                                return 1000;
                        score += 4;
                    }
                    else
                    {
                        score = 0;
                        break;
                    }
                }
            }
            TotalScore += score;
        }
        return TotalScore;
    }

    /// <summary>
    /// Gets the right diagonal score.
    /// </summary>
    /// <returns>The right diagonal score.</returns>
    /// <param name="Board">Board.</param>
    /// <param name="row">Row.</param>
    /// <param name="col">Col.</param>
    private int GetRightDiagonalScore(DefinedVars.CoinColor[,] Board, int row, int col)
    {
        int score = 0;
        int TotalScore = 0;

        int i = 0, j = 0;

        // Starts three steps down and to the left, then moves both indices together so the start
        // stays on the same anti-diagonal as (row, col) once it is inside the board. For example,
        // row 2 and col 4 give i=5, j=1.
        i = (row + 3);
        j = (col - 3);
        while (i > 5)
        {
            i--;
            j++;
        }
        while (j < 0)
        {
            j++;
            i--;
        }
        Debug.Log("GetRightDiagonalScore : Row = " + row + " col = " + col + "  i = " + i + " j = " + j);
        // Each window must stay inside rows 0..5 and columns 0..6, which is why i-3 is at least 0
        // and j+3 is at most 6, and must hold (row, col), which is why i is at least row.
        for (; i - 3 >= 0 && j + 3 <= 6 && i >= row; i--, j++)
        {
            score = 0;
            bootState = Constants.botState.Default;
            // flag is never set in this method, so a third matching coin always returns 2000 or
            // 1000.
            int count = 0; bool flag = false;
            for (int x = 0; x <= 3; x++)
            {
                if (Board[i - x, j + x] == DefinedVars.CoinColor.RedCoin)
                {
                    if (bootState == Constants.botState.Default)
                    {
                        bootState = Constants.botState.LookForRed; score += 5; count++;
                    }
                    else if (bootState == Constants.botState.LookForRed)
                    {
                        if (++count == 3)
                             if(flag == false)
                                return 2000;
                        score += 5;
                    }
                    else
                    { score = 0; break; }
                }
                else if (Board[i - x, j + x] == DefinedVars.CoinColor.YellowCoin)
                {
                    if (bootState == Constants.botState.Default)
                    {
                        bootState = Constants.botState.LooKForYellow; score += 4; count++;
                    }
                    else if (bootState == Constants.botState.LooKForYellow)
                    {
                        if (++count == 3)
                            if (flag == false)
                                return 1000;
                        score += 4;
                    }
                    else
                    { score = 0; break; }
                }
            }
            TotalScore += score;
        }
        return TotalScore;
    }

    /// <summary>
    /// Gets the left diagonal score.
    /// </summary>
    /// <returns>The left diagonal score.</returns>
    /// <param name="Board">Board.</param>
    /// <param name="row">Row.</param>
    /// <param name="col">Col.</param>
    private int GetLeftDiagonalScore(DefinedVars.CoinColor[,] Board, int row, int col)
    {
        int score = 0;
        int TotalScore = 0;

        int i = 0, j = 0;

        // Starts three steps up and to the left of the cell, then moves both indices forward until
        // the start is on the board. For example, row 1 and col 2 become i=0 and j=1, which gives
        // windows starting at (0,1) and (1,2).
        i = (row - 3);
        j = (col - 3);
        while (i < 0)
        {
            i++;
            j++;
        }
        while (j < 0)
        {
            j++;
            i++;
        }
        // Keeps every 4-cell window inside rows 0..5 and columns 0..6, and holding (row, col).
        for (; i + 3 <= 5 && j + 3 <= 6 && i <= row; i++, j++)
        {
            score = 0;
            bootState = Constants.botState.Default;
            int count = 0; bool flag = false;
            // Each window runs down and to the right. It is scored with the same red and yellow
            // rules as the other directions, and flag is never set here.
            for (int x = 0; x <= 3; x++)
            {
                if (Board[i + x, j + x] == DefinedVars.CoinColor.RedCoin)
                {
                    if (bootState == Constants.botState.Default)
                    {
                        bootState = Constants.botState.LookForRed; score += 5; count++;
                    }
                    else if (bootState == Constants.botState.LookForRed)
                    {
                        if (++count == 3)
                            if (flag == false)
                                return 2000;
                        score += 5;
                    }
                    else
                    { score = 0; break; }
                }
                else if (Board[i + x, j + x] == DefinedVars.CoinColor.YellowCoin)
                {
                    if (bootState == Constants.botState.Default)
                    {
                        bootState = Constants.botState.LooKForYellow; score += 4; count++;
                    }
                    else if (bootState == Constants.botState.LooKForYellow)
                    {
                        if (++count == 3)
                            if (flag == false)
                                return 1000;
                        score += 4;
                    }
                    else
                    { score = 0; break; }
                }
            }
            TotalScore += score;
        }
        return TotalScore;
    }

    /// <summary>
    /// Copies the current columns state.
    /// </summary>
    /// <returns>The current columns state.</returns>
    /// <param name="src">Source.</param>
    private static int[] CopyCurrentColumnsState(List<int> src)
    {
        // Copies the list into a fixed array of 7. Positions past the end of the list stay 0, and
        // a list of more than 7 entries does not fit.
        int[] dst = new int[7];
        for (int i = 0; i < src.Count; i++)
        {
            dst[i] = src[i];
        }
        return dst;
    }

    /// <summary>
    /// The textchanged handler.
    /// </summary>
    /// <param name="msg">Message.</param>
    public delegate void TextChanged(string msg);

    /// <summary>
    /// The states of the game flow.
    /// </summary>
    public enum stateMachine
    {
        /// <summary>
        /// The values are explicit, so casts between this enum and int keep these numbers.
        /// </summary>
        MainMenu = 0,
        Money = 1,
        Lobby = 2,
        OnCredit = 3,
        Waiting = 4,
        JoinGame = 5,
        OnGame = 6,
        EndGameMenu = 7,
        MessageCenter = 8,
        Facebook = 9,
        GameRequest = 10
    }

    /// <summary>
    /// Plaies the sound.
    /// </summary>
    /// <param name="type">Type.</param>
    public void PlaySound(string type)
    {
        // When sound is off globally, nothing plays for any type.
        if (!SC_AudioManager.sound)
            return;
        Debug.Log(type + " " + SC_AudioManager.sound);
        switch (type)
        {
            // A click plays only when LastfunctionCall is empty, or when it names one of the three
            // listed buttons with its matching state. In those three cases LastfunctionCall is
            // cleared so later clicks play again. Any other value keeps clicks silent, and the
            // value must not be null because Equals is called on it.
            case "Click":
                Debug.Log("LastfunctionCall : " + LastfunctionCall);
                if (LastfunctionCall.Equals("Btn_Buttons_Menu_MessageCenter") && fbWinState == SC_GuiManager.FBWinState.Recieved)
                {
                    sc_GuiManager.gameObject.GetComponent<SC_AudioManager>().PlaySoundEffect("Click");
                    LastfunctionCall = string.Empty;
                }
                else if (LastfunctionCall.Equals("Btn_Buttons_Menu_JoinGame_AddFriend") && fbWinState == SC_GuiManager.FBWinState.Play)
                {
                    sc_GuiManager.gameObject.GetComponent<SC_AudioManager>().PlaySoundEffect("Click");
                    LastfunctionCall = string.Empty;
                }
                else if (LastfunctionCall.Equals("Btn_Buttons_Menu_MainMenu_FacebookLoginLogic") && isLoggedOut)
                {
                    sc_GuiManager.gameObject.GetComponent<SC_AudioManager>().PlaySoundEffect("Click");
                    LastfunctionCall = string.Empty;
                }
                else if (string.IsNullOrEmpty(LastfunctionCall))
                {
                    sc_GuiManager.gameObject.GetComponent<SC_AudioManager>().PlaySoundEffect("Click");
                }
                break;
            // "Coin" plays the clip named "CoinFall". A type that matches no case plays nothing.
            case "Coin":
                sc_GuiManager.gameObject.GetComponent<SC_AudioManager>().PlaySoundEffect("CoinFall");
                break;
            case "Win":
                Debug.Log("Here on playSound : " + type);
                sc_GuiManager.gameObject.GetComponent<SC_AudioManager>().PlaySoundEffect("Win");
                break;
            case "Lose":
                sc_GuiManager.gameObject.GetComponent<SC_AudioManager>().PlaySoundEffect("Lose");
                break;
            case "Chat":
                sc_GuiManager.gameObject.GetComponent<SC_AudioManager>().PlaySoundEffect("Chat");
                break;
        }
    }

    /// <summary>
    /// resets the values.
    /// </summary>
    private void ResetToDefaultValues()
    {
        ErrorMessage = Constants.MessageCode.Default;
        // The opponent picture goes back to the guest texture, and ChoosenFriend is set to -1
        // below so that no mail or friend is selected.
        OpponentPicture = guestTexture;
        finishedMeGraph = false; finishedPictureGraph = false; isInRegisterMode = false; isInRegisterFacebookMode = false;
        GotURLFromOpoonent = false; IsNewRegistered = false; pullPerformed = false;
        ChoosenFriend = -1; rematch = false;
        isGameStarted = false; isTimerActive = false; lookForRoomAgain = false;
        LookingforRoomTime = 0; currentTime = 0; TimesBeforeCreatingARoom = 0; TotalPotForRoom = 0;
        isRoomCreated = false; RandomOpponentPressed = false; GetOtherRoomInfo = true; RoomsCounter = 0;
        isKeyBoardOpen = false; numberOfBets = 0; NumberOfCC = 0; selectedCC = string.Empty; ShouldMovetoCachInWin = false;
        inMainMenu = true;
        isWaiting = false; inLobbyMenu = false; inJoinGameMenu = false;
        inGame = false; onCredit = false; onEndGameMenu = false;
        BackPressed = false; CurrentButtonGroup = string.Empty;
        Attempts_Counter = 0;

        // The Facebook check has to run before userType is set back to Default below, or the lists
        // would never be cleared.
        if (userType == Constants.UserType.Facebook)
        {
            // Logs out only when the log-out accept handler has not already done so.
            if (!isLoggedOut)
            {
                FacebookKit.LogOut();
                isLoggedOut = true;
            }
            // The UI lists and the collections behind them are cleared together, so positions stay
            // in step for the next session.
            sl_FB_InstalledFriends.ClearList(true);
            sl_FB_InvitableFriends.ClearList(true);
            sl_MessageCenter_List.ClearList(true);
            FBInstalledFriends.Clear();
            FBInstalledFriends_fbID.Clear();
            FBInvitableFriends.Clear();
            FBRequestsToPlay.Clear();
        }
        userType = Constants.UserType.Default;
        bootState = Constants.botState.Default;

        getConstant().Clearall();
    }
}
