using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System.Linq;
using System.Text.RegularExpressions;


public partial class SC_ForInALine_GameEngine : MonoBehaviour{
	
    /// <summary>
    /// Each frame runs these blocks in order: state check, turn timer, keyboard polling, room
    /// retry, bot fallback and key input. Each block is gated by its own flag, so several can act
    /// in the same frame.
    /// </summary>
    void Update()
    {
        if (sc_GuiManager.IsOk)
            CheckState();

        if (IsTimerActive)
        {
            // The label shows whole seconds left, truncated by the int cast; for example
            // currentTime 10.0, timerPerTurn 30 and Time.time 25.7 give 14.3, shown as "14".
            sc_GuiManager.unityObjects["Txt_Timer"].GetComponent<SpriteText>().Text =
                ((int)(currentTime + timerPerTurn - Time.time)).ToString();

            // A random move is taken only when CanPlay is also true; otherwise the timer stays
            // active and the label keeps counting past zero into negative values.
            if (Time.time >= currentTime + timerPerTurn
                && CanPlay)
            {
                // Clearing the flag first keeps later frames from drawing another column for the
                // same turn.
                IsTimerActive = false;
                sc_GuiManager.unityObjects["Txt_Timer"].GetComponent<SpriteText>().Text = "0";
                // Range with int arguments excludes the maximum, so the draw covers 0 to Count-1,
                // which is 0 to 6 after Init.
                int randomNum = UnityEngine.Random.Range(0, freeSpotIndex.Count);
                // Keeps drawing until it finds a column whose counter in freeSpotIndex is below
                // 6 (not full). The index found is then passed on as the column number.
                while (freeSpotIndex[randomNum] >= 6)
                {
                    randomNum = UnityEngine.Random.Range(0, freeSpotIndex.Count);
                }

                // The randomly drawn column is handed to Btn_ColDropCoin as the move for this
                // turn.
                Btn_ColDropCoin(randomNum);
            }





        }

        // The touch keyboard's text is read by polling each frame, not pushed by an event, so all
        // keyboard handling happens here.
        if (isKeyBoardOpen)
        {
            // Comparing with msg means the label and the callback update only when the text
            // changed since the previous frame.
            if(!msg.Equals(touchScreenKeyboard.text))
            {
                
                msg = touchScreenKeyboard.text;
                // The typed text is mirrored into the FB_FullName label in every state, not only
                // the Facebook one.
                sc_GuiManager.unityObjects["FB_FullName"].GetComponent<SpriteText>().Text = msg;
                // The change callback is raised only in the Facebook state, and only when a
                // handler is attached.
                if (CurrentStateMachine == stateMachine.Facebook && onTextChanged != null)
                {
                    onTextChanged(msg);
                }
                

            }
            // Done and canceled both end the session. Clearing isKeyBoardOpen stops the polling on
            // the next frame.
            if (touchScreenKeyboard.done || touchScreenKeyboard.wasCanceled)
            {


               
                isKeyBoardOpen = false;
                // In game the final text becomes a chat message. In any state other than game or
                // Facebook it is passed to SetDifferentFields, and the Input handlers below set
                // keyboardState just before opening the keyboard.
                if (CurrentStateMachine == stateMachine.OnGame)
                {
                    // A chat line is sent as a JSON object with the keys "Sender" and "Message".
                    // The sender falls back to "Guest" when the first name is missing or empty.
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    if (userInfo != null && !String.IsNullOrEmpty(userInfo.firstName))
                    {
                        data.Add("Sender", userInfo.firstName.ToString());
                    }
                    else
                    {
                        data.Add("Sender", "Guest");
                    }
                    data.Add("Message", msg);
                    string messageToSend = Json.Serialize(data);
                    Debug.Log (Json.Deserialize(messageToSend));
                    
                    // The serialized object is sent as chat through sc_AppWarpKit.
                    sc_AppWarpKit.sendChat(messageToSend);
                    // When PlayingWithBot is set, the line is also written to the local chat box
                    // at once as sender, a space, then message; for example "Guest hi".
                    if (getConstant().PlayingWithBot )
                    {
                        UpdateChat(data["Sender"].ToString() + " " + data["Message"].ToString());
                    }
                    
                    
                }
                else if (CurrentStateMachine != stateMachine.Facebook)
                {
                    SetDifferentFields(msg);    
                } 
                // when user canceled the keyboard
                if(touchScreenKeyboard.wasCanceled  && CurrentStateMachine == stateMachine.Facebook)
                {
                    // After a cancel in the Facebook state, the callback receives an empty string,
                    // clearing whatever text the change events above passed on.
                    onTextChanged(string.Empty);
                }
                
            }

        }
      
	
        // One retry fires 5 seconds after LookingforRoomTime. Clearing lookForRoomAgain makes it a
        // single attempt until the flag is set again. TimesBeforeCreatingARoom is not reset here:
        // counts 1 and 2 search again, and the third pass creates a room.
        if(lookForRoomAgain && Time.time >= LookingforRoomTime + 5f)
        {


            lookForRoomAgain = false;
            TimesBeforeCreatingARoom++;
            Debug.Log("TimerBeforeCreatingARoom: " + TimesBeforeCreatingARoom);
            if (TimesBeforeCreatingARoom >= 3)
            {
                Debug.Log("Could not find room after 3 attempts creating room");
                // The created room uses the user's name in both name arguments and the same
                // roomProperties that the searches used.
                sc_AppWarpKit.CreateTurnBaseRoom(getConstant().UserName, getConstant().UserName,2 , roomProperties, 60);
                
            }
            else
            {
               
                sc_AppWarpKit.GetRoomWithProperties(roomProperties);
                
            }
           
        }

        // Bot fallback: once WaitForbot seconds have passed since startbotTime, the bot timer and
        // the room search stop, the room at RoomID is left and deleted, and a local game starts
        // against a bot.
        if(startBot)
        {

            Debug.Log("Time.time : " + Time.time);
            // Time.time is logged every frame while the bot timer is armed.
            if(Time.time >= WaitForbot + startbotTime)
           {
                Debug.Log("10 seconds passed playing with bot");
                startBot = false;
                lookForRoomAgain = false;
                // The opponent's display name is a random entry of Names, indexed 0 to Length-1,
                // followed by " ...".
                getConstant().Opponent = getConstant().Names[UnityEngine.Random.Range(0, getConstant().Names.Length)] + " ...";
                // PlayingWithBot is set before LocalGameStarted, so it is already true when that
                // call runs; the chat code in Update also reads it.
                getConstant().PlayingWithBot = true;
                sc_AppWarpKit.LeaveFromRoom(getConstant().RoomID);
                sc_AppWarpKit.DeleteRoom(getConstant().RoomID);
                LocalGameStarted();
                // The opponent picture is set to the guest texture only after LocalGameStarted
                // returns.
                OpponentPicture = guestTexture;


            }
        }

        // While M is held, both money totals are set to 5 on every frame.
        if (Input.GetKey(KeyCode.M))
        {
            getConstant().getTotalMoney = 5;
            getConstant().getTotalRealMoney = 5;
           
        }

        // While R is held, the state is forced to Money and the real-money login screen is opened
        // again on every frame.
        if (Input.GetKey(KeyCode.R))
        {
            CurrentStateMachine = stateMachine.Money;
            Btn_Buttons_MoneyMenu_RealMoney();
            

            
        }
    }


	/// <summary>
	/// Hides every tab and button group it lists, so callers turn back on only the screen they
	/// need. Init calls it and then re-enables Tex_Loading.
	/// </summary>
	public void TurnGUIOff ()
	{
		
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_MainMenu"].SetActive(false);
		sc_GuiManager.unityObjects["Tab_Gui_Menu_MainMenu"].SetActive(false);
		
		sc_GuiManager.unityObjects["Tab_Buttons_MoneyMenu"].SetActive(false);
		sc_GuiManager.unityObjects["Tab_Gui_MoneyMenu"].SetActive(false);
		
		sc_GuiManager.unityObjects["Tab_Buttons_LogInToDB"].SetActive(false);

        sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_CCPayment"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_CCPaymentWin"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_FirstTimePayment"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_CCFirstTimePayment"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_NewCC"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_NewCCWin"].SetActive(false);

        sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Back"].SetActive(false);
		sc_GuiManager.unityObjects["Btn_Buttons_JoinGame_Back"].SetActive(false);
		sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].SetActive(false);
		
		sc_GuiManager.unityObjects["Tab_Buttons_EndGame"].SetActive(false);
		sc_GuiManager.unityObjects["Tab_Gui_EndGame"].SetActive(false);
		
		sc_GuiManager.unityObjects["Tab_Buttons_Game"].SetActive(false);
		sc_GuiManager.unityObjects["Tab_Gui_Game"].SetActive(false);
		
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp"].SetActive(false);
		sc_GuiManager.unityObjects["Tab_Gui_Menu_InApp"].SetActive(false);
		
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_JoinGame"].SetActive(false);
		sc_GuiManager.unityObjects["Tab_Gui_Menu_JoinGame"].SetActive(false);
		
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_Lobby"].SetActive(false);
		sc_GuiManager.unityObjects["Tab_Gui_Menu_Lobby"].SetActive(false);
		
		sc_GuiManager.unityObjects["Tab_Gui_Menu_Loading"].SetActive(false);

        // The loading image is hidden as well, which is why Init turns it back on right after this
        // call.
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
		
		sc_GuiManager.unityObjects["Tab_Gui_WaitingForPlayers"].SetActive(false);
		
		sc_GuiManager.unityObjects["Tab_Buttons_Rematch"].SetActive(false);
		sc_GuiManager.unityObjects["Tab_Gui_Rematch"].SetActive(false);
		
		sc_GuiManager.unityObjects["Txt_Gui_ChatText"].SetActive(false);
		
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_Facebook"].SetActive(false);
		sc_GuiManager.unityObjects["Tab_Gui_Menu_Facebook"].SetActive(false);
		
		
		sc_GuiManager.unityObjects["ErrorMessageBox"].SetActive(false);
		
		sc_GuiManager.unityObjects["Tab_Gui_GameRequest"].SetActive(false);
		sc_GuiManager.unityObjects["Tab_Buttons_GameRequest"].SetActive(false);
		
	}


    /// <summary>
    /// Appends a message as a new line and keeps at most MaxTextLines lines. For example
    /// "a\nb\nc\nd" plus "e" splits into 5 parts, and 5 &gt; 4 removes one leading line, giving
    /// "b\nc\nd\ne".
    /// </summary>
    public void UpdateChat(string _Msg)
    {
        int MaxTextLines = 4;

        SpriteText spritetext = sc_GuiManager.unityObjects["Txt_Gui_ChatText"].GetComponent<SpriteText>();
        spritetext.Text += "\n" + _Msg;


        string ch = sc_GuiManager.unityObjects["Txt_Gui_ChatText"].GetComponent<SpriteText>().Text;
        // Where Environment.NewLine is "\n", the count equals the number of lines. From an empty
        // box the first message gives "\nmsg", which counts as 2 lines with a blank first one, so
        // that blank is what gets trimmed first.
        int count = ch.Split(Environment.NewLine.ToCharArray()).Length;

        if (count > MaxTextLines)
        {
            // Only the surplus is removed: count - MaxTextLines lines from the start.
            ch = this.RemoveFirstLines(ch, count - MaxTextLines);
            sc_GuiManager.unityObjects["Txt_Gui_ChatText"].GetComponent<SpriteText>().Text = ch;
        }


        
	}

    /// <summary>
    /// Splits on CRLF, CR or LF, skips the first linesCount pieces and rejoins with
    /// Environment.NewLine. A count at or above the number of lines yields an empty string, and
    /// zero or a negative count returns every line.
    /// </summary>
    public string RemoveFirstLines(string text, int linesCount)
    {
        var lines = Regex.Split(text, "\r\n|\r|\n").Skip(linesCount);
        return string.Join(Environment.NewLine, lines.ToArray());
    }
    
	// Creating new gameMatrix with size of 7 colomns and 6 rows
	// Changing the contents of the matrix to Default which is noCoin enumeration	
	public void Init ()
	{
        // freeSpotIndex holds one counter per column, 7 entries starting at 0. Update treats a
        // counter of 6 or more as a full column, which matches the 6 rows.
        freeSpotIndex = new List<int>();
        for (int i = 0; i < 7; i++)
            freeSpotIndex.Add(0);



        // The board is indexed [row, column], 6 by 7, and the loops below set every cell to
        // Default.
        gameMatrix = new DefinedVars.CoinColor[6, 7]; 
		
		for (int rowIndex = 0; rowIndex < 6; rowIndex++)
		{
			for (int colIndex = 0; colIndex < 7; colIndex++)
			{
				gameMatrix[rowIndex, colIndex] = DefinedVars.CoinColor.Default;
			}
		}
        Debug.Log(sc_GuiManager);
        // Quickly turn gui found in tabs off

        TurnGUIOff();

        // The Waiting state and the loading image stay until FBInitComplete or another handler
        // changes them.
        CurrentStateMachine = stateMachine.Waiting;

        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);
		
		// Assigning the default facebook texture to the guestTexture
		guestTexture = (Texture2D)sc_GuiManager.unityObjects["Guest_Pic"].gameObject.renderer.material.mainTexture;
		
		// Create ProfilePicture texture accessable throughout the game and set its texture to be guestTexture
		profilePicture = guestTexture;
		OpponentPicture = guestTexture;
		// Guest_Pic is hidden only after its texture has been read, and guestTexture keeps that
		// texture reference.
		sc_GuiManager.unityObjects["Guest_Pic"].SetActive(false);
        // Clearing the details removes any earlier field values; testProccess later adds the empty
        // keys that the login and register checks read.
        realMoney_UserDetails.Clear();

    }


    /// <summary>
    /// Called with the Facebook login status once that init finishes. It either continues to the
    /// Facebook login logic or shows the main menu with the loading image hidden.
    /// </summary>
    public void FBInitComplete(bool _IsloggedToFB){
		// Check if I am already logedin and if yes Auto Login else show FB login button
		if (_IsloggedToFB)
		{
			isLoggedOut = false;
			// On the auto-login path, isLoggedOut stays false and the loading image is left on for
			// the login logic to handle.
			Btn_Buttons_Menu_MainMenu_FacebookLoginLogic();
        }
        else
        {
            isLoggedOut = true;
            CurrentStateMachine = stateMachine.MainMenu;
            sc_GuiManager.unityObjects["Tab_Buttons_Menu_MainMenu"].SetActive(true);
            sc_GuiManager.unityObjects["Tab_Gui_Menu_MainMenu"].SetActive(true);
            sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
        }
	}



	
	/// <summary>
	/// Chooses the arrow x-position table for the device. Btn_ColShowCol indexes ArrowPositions 0
	/// to 6, so the chosen table needs at least 7 entries.
	/// </summary>
	public void OnFinishedInitGameObjects (){
        if (!sc_GuiManager.isTabletDevice)  //iphone5
        {
            ArrowPositions = ArrowPositionsIphone5;
        }
        else//iPad2
        {
            ArrowPositions = ArrowPositionsIpad2;
        }

	}
	
	
	
	// Showing/Hiding the mouse coin dropping indicator
	// Switching image according to the current coinColor
	public void Btn_ColShowCol (string _ColliderName)
    {
        // The indicator height depends only on the device: 1.25 on phones and 2.5 on tablets. The
        // x position comes from ArrowPositions.
        float YPos =0f;
        if (!sc_GuiManager.isTabletDevice)
        { // Applying the right arrows position for the right device.
            YPos = 1.25f; 
        }
        else
        {
            YPos = 2.5f;
        }

        Vector3 v;
		v = new Vector3();
        
		// Collider names Btn_Col00 to Btn_Col06 map to indices 0 to 6. Any other name leaves v as
		// the zero vector, so the indicator is placed at the origin.
		switch (_ColliderName)
		{
			case "Btn_Col00":
                v = new Vector3(ArrowPositions[0], YPos, 1f);
				break;
			case "Btn_Col01":
                v = new Vector3(ArrowPositions[1], YPos, 1f);
                break;
			case "Btn_Col02":
                v = new Vector3(ArrowPositions[2], YPos, 1f);
                break;
			case "Btn_Col03":
                v = new Vector3(ArrowPositions[3], YPos, 1f);
                break;
            case "Btn_Col04":
                v = new Vector3(ArrowPositions[4], YPos, 1f);
                break;
            case "Btn_Col05":
                v = new Vector3(ArrowPositions[5], YPos, 1f);
                break;
            case "Btn_Col06":
                v = new Vector3(ArrowPositions[6], YPos, 1f);
                break;
       
		}

        sc_GuiManager.unityObjects["Tex_Gui_DrawLine"].transform.position = new Vector3(v.x, v.y, v.z);

		// Set the right image according to the current coin color
		if (currentCoinColor == DefinedVars.CoinColor.RedCoin)
		{
			// Only red and yellow choose an animation; any other coin color keeps the sprite's
			// current frame.
			sc_GuiManager.unityObjects["Tex_Gui_DrawLine"].GetComponent<PackedSprite>().PlayAnim("Red");
		}
		else if (currentCoinColor == DefinedVars.CoinColor.YellowCoin)
		{
			sc_GuiManager.unityObjects["Tex_Gui_DrawLine"].GetComponent<PackedSprite>().PlayAnim("Yellow");
		}

        // Make the drawLine visible
        sc_GuiManager.unityObjects["Tex_Gui_DrawLine"].GetComponent<MeshRenderer>().enabled = true;
      
	}


  
    /// <summary>
    /// Sets MoneyState to RealCurrency, which OnConfirmResponse checks later. It hides the money
    /// menu and the board and opens the login tab in login mode, with the re-password field hidden.
    /// </summary>
    public void Btn_Buttons_MoneyMenu_RealMoney()
    {
        PlaySound("Click");
        MoneyState = Constants.moneyState.RealCurrency;
        sc_GuiManager.unityObjects["Tab_Buttons_MoneyMenu"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_MoneyMenu"].SetActive(false);

        sc_GuiManager.unityObjects["Tab_Buttons_LogInToDB"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Back"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Password"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Email"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_JoinTelneLia"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Login"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Register"].SetActive(true);
        sc_GuiManager.unityObjects["Tex_Gui_BoardGame"].SetActive(false);
        sc_GuiManager.unityObjects["RePassword_Title"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_RePassword"].SetActive(false);
        // JoinTelneLia was switched on a few lines above and is hidden again here. Only
        // Btn_Buttons_RealMoney_Register brings it back.
        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_JoinTelneLia"].SetActive(false);

        sc_GuiManager.unityObjects["Tab_Gui_MoneyMenu_BG"].SetActive(false);
       
    }


    

    /// <summary>
    /// Each Input handler works the same way: it records the target field in keyboardState, sets
    /// isKeyBoardOpen so Update polls the keyboard, and opens the keyboard prefilled with that
    /// field's current label text.
    /// </summary>
    public void Btn_Buttons_RealMoney_InputEmail()
    {
        keyboardState = DefinedVars.KeboardState.Email;
        isKeyBoardOpen = true;

        touchScreenKeyboard = TouchScreenKeyboard.Open(sc_GuiManager.unityObjects["Email_Text"].GetComponent<SpriteText>().Text);
    }
    
    public void Btn_Buttons_RealMoney_InputPassword()
    {
        keyboardState = DefinedVars.KeboardState.Password;
        isKeyBoardOpen = true;
        touchScreenKeyboard = TouchScreenKeyboard.Open(sc_GuiManager.unityObjects["Password_Text"].GetComponent<SpriteText>().Text);
    }

    public void Btn_Buttons_RealMoney_InputRePassword()
    {
        keyboardState = DefinedVars.KeboardState.RePassword;
        isKeyBoardOpen = true;
        touchScreenKeyboard = TouchScreenKeyboard.Open(sc_GuiManager.unityObjects["RePassword_Text"].GetComponent<SpriteText>().Text);
    }

    /// <summary>
    /// Validates the email, then sends a login request for the current user type. testProccess runs
    /// first so that the Email and Password keys exist before they are read below.
    /// </summary>
    public void Btn_Buttons_RealMoney_Login()
    {
        PlaySound("Click");
        bool Success = true;
        testProccess();
       
        

        if (realMoney_UserDetails.ContainsKey("Amount"))
        {
            realMoney_UserDetails["Amount"] = "1354";
        }
        else
        {
            realMoney_UserDetails.Add("Amount", "1354");
        }
        string email = realMoney_UserDetails["Email"];
        string password = realMoney_UserDetails["Password"];
        // Only the email is checked here. An empty value gives Email_Missing, and otherwise a bad
        // format gives Email_not_Valid; each failure stores the code in ErrorMessage and shows it
        // in a message box.
        if (String.IsNullOrEmpty(email))
        {
            Success = false;

            Constants.MessageCode message = Constants.MessageCode.Email_Missing;
            ErrorMessage = message;
            StartCoroutine(ShowMsgBox(message));


        }
        else if (!Constants.IsValidEmail(email))
        {
            Success = false;

            Constants.MessageCode message = Constants.MessageCode.Email_not_Valid;
            ErrorMessage = message;
            StartCoroutine(ShowMsgBox(message));
        }

        

        if (Success)
        {
            // A successful check resets the details to email, password and an empty amount,
            // dropping any card fields.
            realMoney_UserDetails.Clear();
            realMoney_UserDetails.Add("Email", email);
            realMoney_UserDetails.Add("Password", password);
            realMoney_UserDetails.Add("Amount", String.Empty);
            

            sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);


            // Guests are identified by device identifier and Facebook users by their Facebook
            // email. Any other userType sends no request.
            if (userType == Constants.UserType.Guest)
            {
                sc_DataBaseKit.LoginEmail(userInfo.deviceUniqueIdentifier, realMoney_UserDetails["Email"], realMoney_UserDetails["Password"]);
            }
            else if (userType == Constants.UserType.Facebook)
            {
                sc_DataBaseKit.LoginEmail(userInfo.email, realMoney_UserDetails["Email"], realMoney_UserDetails["Password"]);
            }
            
        }

       
    }


    /// <summary>
    /// Switches the login form to registration mode. The re-password field and the JoinTelneLia
    /// button, which performs the registration, take the place of the login and register buttons.
    /// </summary>
    public void Btn_Buttons_RealMoney_Register()
    {
        PlaySound("Click");
        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Login"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Register"].SetActive(false);

        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_RePassword"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_JoinTelneLia"].SetActive(true);
        sc_GuiManager.unityObjects["RePassword_Title"].SetActive(true);

    }

    /// <summary>
    /// On phones the payment panels are hidden while the new-card window is shown. On tablets they
    /// stay visible behind CC_Lock_collider, and the payment back button is hidden.
    /// Btn_Buttons_RealMoney_NewCCBack undoes both cases.
    /// </summary>
    public void Btn_Buttons_RealMoney_AddNewCC()
    {
        PlaySound("Click");

        if (!sc_GuiManager.isTabletDevice) //iPhone
        {
            sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_CCPayment"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_CCPaymentWin"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_FirstTimePayment"].SetActive(false);
            sc_GuiManager.unityObjects["Tab_Gui_CCFirstTimePayment"].SetActive(false);
        }
        else
        {
            sc_GuiManager.unityObjects["CC_Lock_collider"].SetActive(true);
            sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_PaymentBack"].SetActive(false);
        }
        sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_NewCC"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_NewCCWin"].SetActive(true);
        // Reads the Email key directly, so the details must already hold it, as they do after a
        // login.
        sc_GuiManager.unityObjects["CC_Email"].GetComponent<SpriteText>().Text = realMoney_UserDetails["Email"];
        sc_GuiManager.unityObjects["BG_Text"].GetComponent<SpriteText>().Text = " Payment are Secure & we will never\n  charge you without your consent";


    }


    public void Btn_Buttons_RealMoney_InputAmount()
    {
        keyboardState = DefinedVars.KeboardState.Amount;
        isKeyBoardOpen = true;

        // Amount, card number and CVC open the number-pad keyboard, while the other fields open
        // the default keyboard.
        touchScreenKeyboard = TouchScreenKeyboard.Open(sc_GuiManager.unityObjects["Amount_Text"].GetComponent<SpriteText>().Text, TouchScreenKeyboardType.NumberPad);
    }

    public void Btn_Buttons_RealMoney_InputCoupon()
    {
        keyboardState = DefinedVars.KeboardState.Coupon;
        isKeyBoardOpen = true;
        touchScreenKeyboard = TouchScreenKeyboard.Open(sc_GuiManager.unityObjects["Coupon_Text"].GetComponent<SpriteText>().Text);
    }

    public void Btn_Buttons_RealMoney_InputCCNumber()
    {
        keyboardState = DefinedVars.KeboardState.CC_Number;
        isKeyBoardOpen = true;
        touchScreenKeyboard = TouchScreenKeyboard.Open(sc_GuiManager.unityObjects["CC_Number"].GetComponent<SpriteText>().Text, TouchScreenKeyboardType.NumberPad);
    }

    public void Btn_Buttons_RealMoney_InputExpired()
    {
        keyboardState = DefinedVars.KeboardState.CC_Exp;
        isKeyBoardOpen = true;
        touchScreenKeyboard = TouchScreenKeyboard.Open(sc_GuiManager.unityObjects["CC_Expired"].GetComponent<SpriteText>().Text);
    }

    public void Btn_Buttons_RealMoney_InputcardCVC()
    {
        keyboardState = DefinedVars.KeboardState.CC_CVC;
        isKeyBoardOpen = true;
        touchScreenKeyboard = TouchScreenKeyboard.Open(sc_GuiManager.unityObjects["CC_CVC"].GetComponent<SpriteText>().Text, TouchScreenKeyboardType.NumberPad);
    }

    public void Btn_Buttons_RealMoney_NewCC_InputFullName()
    {
        keyboardState = DefinedVars.KeboardState.CC_FullName;
        isKeyBoardOpen = true;
        touchScreenKeyboard = TouchScreenKeyboard.Open(sc_GuiManager.unityObjects["CC_FullName"].GetComponent<SpriteText>().Text);
    }

    public void Btn_Buttons_RealMoney_NewCC_InputEmail()
    {
    }


    /// <summary>
    /// Both checks always run, so a missing card and a bad amount can each open a message box in
    /// the same press.
    /// </summary>
    public void Btn_Buttons_RealMoney_CashIn()
    {
        PlaySound("Click");
        bool Success = true;


        if (string.IsNullOrEmpty(selectedCC))
        {
            Constants.MessageCode message = Constants.MessageCode.SelectCreditCardProccess;
            ErrorMessage = message;
            StartCoroutine(ShowMsgBox(message));
            Success = false;
        }

        if (!Constants.IsCorrectNumber("Amount_Text", realMoney_UserDetails["Amount"]))
        {
            Constants.MessageCode message = Constants.MessageCode.AmountIncorrect;
            ErrorMessage = message;
            StartCoroutine(ShowMsgBox(message));
            Success = false;
        }

        if (Success)
        {
            sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);
            // The payment tab's buttons are switched off while the request is pending;
            // OnConfirmResponse makes the same call with true.
            ChangeBackGroundButtonsState("Tab_Buttons_RealMoney_CCPayment", false);
            // selectedCC is also used as a key into realMoney_UserDetails, and its value is sent
            // along. The amount gets ".00" appended, so "25" is sent as "25.00".
            sc_DataBaseKit.DeposeMoney(realMoney_UserDetails["Email"], selectedCC, realMoney_UserDetails[selectedCC], realMoney_UserDetails["Amount"] + ".00");
        }
    }

    public void Btn_Buttons_RealMoney_NewCC_TermOfUse()
    {
        PlaySound("Click");
    }
    public void Btn_Buttons_RealMoney_SubmitmCC()
    {
        PlaySound("Click");
        // ErrorMessage is reset before the check and shown unchanged when Constants.CheckIfValid
        // fails, so the message box shows whatever code it holds after the check.
        ErrorMessage = Constants.MessageCode.Default;
      
        
      
      

        if (Constants.CheckIfValid(realMoney_UserDetails))
        {
            Debug.Log("pass Check ");
            sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);
            ChangeBackGroundButtonsState("Tab_Buttons_RealMoney_NewCC", false);
            // The expiry is split at '/' and joined without it; for example "11/30" becomes
            // "1130", and that value replaces the stored one.
            string[] Exp = realMoney_UserDetails["CC_Exp"].Split('/');
            realMoney_UserDetails["CC_Exp"] = Exp[0] + Exp[1];
           
            sc_DataBaseKit.InsertCreditCard(
                realMoney_UserDetails["Email"],
                realMoney_UserDetails["CC_FullName"],
                realMoney_UserDetails["CC_Number"],
                realMoney_UserDetails["CC_CVC"],
                realMoney_UserDetails["CC_Exp"],
                "Type");

        }
        else
        {
            StartCoroutine(ShowMsgBox(ErrorMessage));    
        }
        
        Debug.Log("ERROR " + ErrorMessage);
        
        
    }

    /// <summary>
    /// Closes the new-card window, restores the payment back button and sets the state to Money.
    /// Phones get both payment panels back; tablets show the card list with Done hidden when
    /// NumberOfCC &gt; 0, and the first-time payment panel otherwise.
    /// </summary>
    public void Btn_Buttons_RealMoney_NewCCBack()
    {
        PlaySound("Click");
        ErrorMessage = Constants.MessageCode.Default;
        CurrentStateMachine = stateMachine.Money;
        Debug.Log("Btn_Buttons_RealMoney_NewCCBack  NumberOfCC" + NumberOfCC);
        sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_NewCC"].SetActive(false);
        sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_PaymentBack"].SetActive(true);
        sc_GuiManager.unityObjects["CC_Lock_collider"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_NewCCWin"].SetActive(false);
        sc_GuiManager.unityObjects["Tex_Loading"].SetActive(false);
        if (!sc_GuiManager.isTabletDevice)
        {
            sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_CCPayment"].SetActive(true);
            sc_GuiManager.unityObjects["Tab_Gui_CCPaymentWin"].SetActive(true);
            sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_FirstTimePayment"].SetActive(true);
            sc_GuiManager.unityObjects["Tab_Gui_CCFirstTimePayment"].SetActive(true);
        }
        else
        {
            if (NumberOfCC > 0)
            {
                sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_CCPayment"].SetActive(true);
                sc_GuiManager.unityObjects["Tab_Gui_CCPaymentWin"].SetActive(true);
                sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Done"].SetActive(false);
            }
            else
            {
                sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_FirstTimePayment"].SetActive(true);
                sc_GuiManager.unityObjects["Tab_Gui_CCFirstTimePayment"].SetActive(true);
            }
        }
        
        
        
    }
    
   

    /// <summary>
    /// Adds the Password, RePassword and Email keys with empty strings when they are missing and
    /// leaves existing values alone, so calling it repeatedly is harmless.
    /// </summary>
    public void testProccess()
    {
        if (!realMoney_UserDetails.ContainsKey("Password"))
        {
            realMoney_UserDetails.Add("Password", String.Empty);
        }

        if (!realMoney_UserDetails.ContainsKey("RePassword"))
        {
            realMoney_UserDetails.Add("RePassword", String.Empty);
        }

        if(!realMoney_UserDetails.ContainsKey("Email"))
        {
            realMoney_UserDetails.Add("Email", String.Empty);
        }

        
    }


    /// <summary>
    /// Registers a new real-money account after checking the password against the re-typed one and
    /// then the email. Only the first failure is reported, and two empty passwords count as a
    /// match.
    /// </summary>
    public void Btn_Buttons_RealMoney_JoinTelneLia()
    {
        PlaySound("Click");
        testProccess();

        ErrorMessage = Constants.MessageCode.Default;
        bool Success = true;

        if (!realMoney_UserDetails["Password"].Equals(realMoney_UserDetails["RePassword"]))
        {
            Success = false;
            Constants.MessageCode message = Constants.MessageCode.Password_Missmatch;
            ErrorMessage = message;
            StartCoroutine(ShowMsgBox(message));
        }
        else if (!Constants.IsValidEmail(realMoney_UserDetails["Email"]))
        {
            Success = false;

            Constants.MessageCode message = Constants.MessageCode.Email_not_Valid;
            ErrorMessage = message;
            StartCoroutine(ShowMsgBox(message));
        }

        if (Success)
        {
            //make sure realCurrency for now is 0

            sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);

            sc_DataBaseKit.RegisterRealCurrencyUser(realMoney_UserDetails["Email"], realMoney_UserDetails["Password"], "0");

        }
    }

    /// <summary>
    /// Success is the exact string "True"; any other value, including "true", shows User_Not_Found.
    /// </summary>
    public void OnConfirmResponse(string _IsSuccess, string _RealCurrency, string _Error)
    {
        Debug.Log("OnConfirmResponse " + _IsSuccess + " " + _RealCurrency + " " + _Error);
        if (_IsSuccess == "True")
        {
            if (MoneyState == Constants.moneyState.RealCurrency)
            {
                // Cards are fetched only for users who were not just registered, and only in the
                // real-currency state; both card tabs are re-enabled in either case.
                if (!IsNewRegistered)
                {
                    sc_DataBaseKit.GetCreditCards(realMoney_UserDetails["Email"]);
                }
                ChangeBackGroundButtonsState("Tab_Buttons_RealMoney_CCPayment", true);
                ChangeBackGroundButtonsState("Tab_Buttons_RealMoney_NewCC", true);
            }

            // This runs in either money state. int.Parse throws on anything but an integer string,
            // such as "12.50", and the parsed value also becomes the total shown as current money.
            getConstant().getTotalRealMoney = int.Parse(_RealCurrency);
            getConstant().getTotalMoney = getConstant().getTotalRealMoney;
            GoToLobby();
            clearFields();
        }
        else
        {
            Constants.MessageCode message = Constants.MessageCode.User_Not_Found;
            ErrorMessage = message;
            StartCoroutine(ShowMsgBox(message));
        }
    }
    /// <summary>
    /// Returns from the login tab to the money menu, restoring its background and the board, and
    /// clears ErrorMessage.
    /// </summary>
    public void Btn_Buttons_RealMoney_Back()
    {
        PlaySound("Click");
        sc_GuiManager.unityObjects["Tab_Buttons_LogInToDB"].SetActive(false);

        sc_GuiManager.unityObjects["Tab_Buttons_MoneyMenu"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_MoneyMenu"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_MoneyMenu_BG"].SetActive(true);
        sc_GuiManager.unityObjects["Tex_Gui_BoardGame"].SetActive(true);
        ErrorMessage = Constants.MessageCode.Default;

    }

    /// <summary>
    /// Hides all four payment panels, whichever were shown, before going to the lobby.
    /// </summary>
    public void Btn_Buttons_RealMoney_PaymentBack()
    {
        PlaySound("Click");
        ErrorMessage = Constants.MessageCode.Default;
        sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_CCPayment"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_CCPaymentWin"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Buttons_RealMoney_FirstTimePayment"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_CCFirstTimePayment"].SetActive(false);
        GoToLobby();
    }
	
    public void Btn_Buttons_MoneyMenu_VirtualMoney()
    {
       
        // Unlike the other menu buttons this one plays no click sound. The virtual total is copied
        // into the current total before GoToLobby, and NumberOfRelevantBets runs after it.
        MoneyState = Constants.moneyState.VirtualCurrency;
        Debug.Log("Btn_Buttons_MoneyMenu_VirtualMoney : VM" + getConstant().getTotalVirtualMoney);
        getConstant().getTotalMoney = getConstant().getTotalVirtualMoney;
        Debug.Log("Btn_Buttons_MoneyMenu_VirtualMoney : TM" + getConstant().getTotalMoney);
        GoToLobby();
        NumberOfRelevantBets();

    }
    public void Btn_Buttons_MoneyMenu_Back()
    {
        PlaySound("Click");
        GoToMainMenu();

    }
    // Hiding the mouse coin dropping indicator
    // Leaving in case you want to replace the design
	public void Btn_ColHideCol ()
    {
        // Only the renderer is turned off; position and animation are kept, so the next
        // Btn_ColShowCol moves the indicator and turns it back on.
        sc_GuiManager.unityObjects["Tex_Gui_DrawLine"].GetComponent<MeshRenderer>().enabled = false;
     
    }
}
