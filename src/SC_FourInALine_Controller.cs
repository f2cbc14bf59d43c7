/*
 * Routes input events from the GUI widgets to the four-in-a-line game engine. Awake subscribes to
 * the static OnFinishedInitGameObjects event and finds the GUI manager and engine components by
 * scene object name. When that event fires, OnFinishedInitGameObjects looks up each widget by
 * string key in the GUI manager's unityObjects, attaches a handler from this class as its input
 * delegate, and calls the engine's Init partway through the list. Most handlers let only TAP
 * events through and sliders only DRAG events, then make one matching engine call. The seven
 * column buttons share the isClicked and startTime fields to show a column preview after a short
 * hold and to drop a coin on release.
 */
using UnityEngine;

public class SC_FourInALine_Controller : MonoBehaviour {

	/// <summary>
	/// Both references are set once in Awake and used by every handler, so no handler may run
	/// before Awake has found them.
	/// </summary>
	private SC_GuiManager sc_GuiManager;
	private SC_ForInALine_GameEngine sc_ForInALine_GameEngine;

	/// <summary>
	/// Set by a PRESS on any column button and cleared by a RELEASE, a TAP or a MOVE_OFF. There is
	/// one flag for all seven columns, so the most recent press decides what a later release does.
	/// </summary>
	private bool isClicked = false;
	/// <summary>
	/// Time.time at the last PRESS on a column button. Btn_Col compares it against the current time
	/// before showing the column preview.
	/// </summary>
	private float startTime;
	/// <summary>
	/// Hold delay in seconds before the column preview appears. A press at 3.00 shows the preview
	/// only for events that arrive at 3.10 or later.
	/// </summary>
	private float timeToWait = 0.1f;

	/// <summary>
	/// Subscribes before it looks up the components. This is safe only because the handler reads
	/// sc_GuiManager when the event fires, not when it subscribes. GameObject.Find returns null for
	/// a missing name, and the chained GetComponent then throws, so both scene objects must exist
	/// under exactly these names.
	/// </summary>
	private void Awake()
	{
        SC_GuiManager.OnFinishedInitGameObjects += new SC_GuiManager.FinishedInitGameObjectsHandler(OnFinishedInitGameObjects);
	    
        if (sc_GuiManager == null)
			sc_GuiManager = GameObject.Find("SC_GuiManager").GetComponent<SC_GuiManager>();
		
        if (sc_ForInALine_GameEngine == null)
			sc_ForInALine_GameEngine = GameObject.Find("SC_ForInALine_GameEngine").GetComponent<SC_ForInALine_GameEngine>();
	}
    /// <summary>
    /// Removing a newly built delegate still detaches the one added in Awake, because delegate
    /// equality compares the target and the method. Without this, the static event would keep a
    /// reference to a disabled component.
    /// </summary>
    private void OnDisable()
    {
        SC_GuiManager.OnFinishedInitGameObjects -= new SC_GuiManager.FinishedInitGameObjectsHandler(OnFinishedInitGameObjects);
    }

    /// <summary>
    /// Runs when the GUI manager raises OnFinishedInitGameObjects, after its unityObjects lookup is
    /// ready. Each key must match an entry there. Registration runs top to bottom, so an exception
    /// from any lookup, GetComponent call or Init stops every registration after it. Plain buttons
    /// use UIButton, sliders use UISlider and the chat and sound icons use UIStateToggleBtn, and
    /// each must carry that component.
    /// </summary>
    public void OnFinishedInitGameObjects()
    {
        // Main menu: each login button forwards to its own engine call.
        sc_GuiManager.unityObjects["Btn_Buttons_Menu_MainMenu_FacebookLogin"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Menu_MainMenu_FacebookLogin);
		sc_GuiManager.unityObjects["Btn_Buttons_Menu_MainMenu_GuestLogin"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Menu_MainMenu_GuestLogin);
		
		// Money menu: real money, virtual money and back.
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_MoneyMenu_RealMoney);
		sc_GuiManager.unityObjects["Btn_Buttons_VirtualMoney"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_MoneyMenu_VirtualMoney);
		sc_GuiManager.unityObjects["Btn_Buttons_Money_Back"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_MoneyMenu_Back);
		
		// Real-money account form. Each input field is a button whose tap asks the engine to start
		// editing that field.
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Login"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_Login);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Register"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_Register);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Back"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_Back);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Password"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_InputPassword);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_RePassword"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_InputRePassword);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Email"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_InputEmail);
	  // The object key and the engine method both use JoinTelneLia, but the local handler is named
	  // Btn_Buttons_RealMoney_JoinGamyTech.
	  sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_JoinTelneLia"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_JoinGamyTech);
		
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Amount"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_InputAmount);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_Coupon"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_InputCoupon);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_CashIn"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_CashIn);
		// Both this button and the _First variant below share AddNewCC, and both PaymentBack
		// buttons share one handler, so both payment panels behave the same.
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_AddCC"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_AddNewCC);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_PaymentBack"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_PaymentBack);
		
		// Second copy of the add-card and back buttons, wired to the same handlers as the pair
		// above.
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_AddCC_First"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_AddNewCC);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_PaymentBack_First"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_PaymentBack);
		
		// New-card form fields, then submit and back.
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_NewCC_TermOfUse"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_NewCC_TermOfUse);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_NewCC_CCNumber"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_InputCCNumber);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_NewCC_CCExp"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_InputExpired);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_NewCC_CC_CVC"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_InputcardCVC);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_NewCC_FullName"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_NewCC_InputFullName);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_NewCC_Email"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_NewCC_InputEmail);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_SubmitCC"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_SubmitmCC);
		sc_GuiManager.unityObjects["Btn_Buttons_RealMoney_NewCCBack"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_RealMoney_NewCCBack);
		
		// Lobby buttons. The message center handler is also attached to the join-game screen's
		// button further down.
		sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_JoinGame"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Menu_Lobby_JoinGame);
		sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_Credits"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Menu_Lobby_Credits);
		sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_AddChips"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Menu_Lobby_AddChips);
		sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_Back"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Menu_Lobby_Back);
		sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_MessageCenter"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Menu_MessageCenter);
		
		// The same credits handler goes on a different object by device type:
		// Btn_Buttons_Menu_Lobby_CreditTex on tablets and Credit_Back otherwise.
		if (sc_GuiManager.isTabletDevice)
			sc_GuiManager.unityObjects["Btn_Buttons_Menu_Lobby_CreditTex"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Menu_Lobby_CreditTex);
		else
			sc_GuiManager.unityObjects["Credit_Back"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Menu_Lobby_CreditTex);
		 
		// In-app purchase panel. Each pack button has its own handler that hands one
		// SC_InAppPurchaseKit pack to the engine.
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp_Back"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_Menu_InApp_Back);
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp_Pack50K"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_Menu_InApp_Pack50K);
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp_Pack225K"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_Menu_InApp_Pack225K);
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp_Pack5M"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_Menu_InApp_Pack5M);
		// The key contains a dot (Pack1.5M) and maps to the handler named Pack1500K.
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp_Pack1.5M"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_Menu_InApp_Pack1500K);
	
		//New IAP Part
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp_Pack675K"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_Menu_InApp_Pack675K);
		// Each key maps to a handler of matching name, but the kit factory each handler calls is
		// named differently (Get25KPack, Get100KPack).
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp_Pack25M"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_Menu_InApp_Pack25M);
		sc_GuiManager.unityObjects["Tab_Buttons_Menu_InApp_Pack100M"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_Menu_InApp_Pack100M);
		
		// Join-game screen. The money slider is a UISlider whose handler reacts to DRAG rather
		// than TAP.
		sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_AddFriend"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Menu_JoinGame_AddFriend);
		sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_RandomOpponent"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Menu_JoinGame_RandomOpponent);
		sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_MoneySlider"].GetComponent<UISlider>().AddInputDelegate(Btn_Buttons_Menu_JoinGame_MoneySlider);
		sc_GuiManager.unityObjects["Btn_Buttons_JoinGame_Back"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_JoinGame_Back);
		sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_MessageCenter"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Menu_MessageCenter);
		
		// All seven column buttons map to thin wrappers that pass a fixed column index from 0 to 6
		// into Btn_Col.
		sc_GuiManager.unityObjects["Btn_Col00"].GetComponent<UIButton>().AddInputDelegate(Btn_Col00);
		sc_GuiManager.unityObjects["Btn_Col01"].GetComponent<UIButton>().AddInputDelegate(Btn_Col01);
		sc_GuiManager.unityObjects["Btn_Col02"].GetComponent<UIButton>().AddInputDelegate(Btn_Col02);
		sc_GuiManager.unityObjects["Btn_Col03"].GetComponent<UIButton>().AddInputDelegate(Btn_Col03);
		sc_GuiManager.unityObjects["Btn_Col04"].GetComponent<UIButton>().AddInputDelegate(Btn_Col04);
		sc_GuiManager.unityObjects["Btn_Col05"].GetComponent<UIButton>().AddInputDelegate(Btn_Col05);
		sc_GuiManager.unityObjects["Btn_Col06"].GetComponent<UIButton>().AddInputDelegate(Btn_Col06);
		
		// The lose, tie and win panels all share one handler, so the engine cannot tell which
		// panel was tapped.
		sc_GuiManager.unityObjects["Tab_Buttons_Game_Lose"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_Game_AfterGameEnds);
		sc_GuiManager.unityObjects["Tab_Buttons_Game_Tie"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_Game_AfterGameEnds);
		sc_GuiManager.unityObjects["Tab_Buttons_Game_Win"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_Game_AfterGameEnds);
		
		// The chat icon and sound icon are toggle buttons. Their handlers read the toggle's
		// StateName and pass it on.
		sc_GuiManager.unityObjects["Btn_Button_Game_Chat"].GetComponent<UIButton>().AddInputDelegate(Btn_Button_Game_Chat);
		sc_GuiManager.unityObjects["Btn_Button_Game_ChatIcon"].GetComponent<UIStateToggleBtn>().AddInputDelegate(Btn_Button_Game_ChatIcon);
		sc_GuiManager.unityObjects["Btn_Button_Game_SoundIcon"].GetComponent<UIStateToggleBtn>().AddInputDelegate(Btn_Button_Game_SoundIcon);
		
		// End-of-game choices.
		sc_GuiManager.unityObjects["Btn_Buttons_EndGame_DoubleTheBet"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_EndGame_DoubleTheBet);
		sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Leave"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_EndGame_Leave);
		sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Rematch"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_EndGame_Rematch);
		
		sc_GuiManager.unityObjects["Btn_Buttons_EndGame_Back"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_EndGame_Back);
		
		// Answers to a rematch offer.
		sc_GuiManager.unityObjects["Btn_Buttons_Rematch_Accept"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Rematch_Accept);
		sc_GuiManager.unityObjects["Btn_Buttons_Rematch_Decline"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Rematch_Decline);
		
		// The object key ends in BackLogic, unlike the handler name.
		sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Waiting_Back);
		
		// Initializes the engine after the game, end-game, rematch and waiting buttons have
		// delegates, but before the Facebook buttons are wired.
		sc_ForInALine_GameEngine.Init();
		
		sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Back"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Facebook_Back);
		sc_GuiManager.unityObjects["Btn_Buttons_Facebook_InviteList"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Facebook_InviteList);
		sc_GuiManager.unityObjects["Btn_Buttons_Facebook_PlayList"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Facebook_PlayList);
		sc_GuiManager.unityObjects["Btn_Buttons_Facebook_RecievedList"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Facebook_Recieved);
		
		// Logging out is a two-step flow: LogOut asks for confirmation, and Accept or Cancel below
		// handles the answer.
		sc_GuiManager.unityObjects["Btn_Buttons_Facebook_LogOut"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Facebook_LogOut);
		sc_GuiManager.unityObjects["Tab_Buttons_LogOutConfirmation_Accept"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_LogOutConfirmation_Accept);
		sc_GuiManager.unityObjects["Tab_Buttons_LogOutConfirmation_Cancel"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_LogOutConfirmation_Cancel);
		
		sc_GuiManager.unityObjects["Tab_Buttons_SearchFriend"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_SearchFriend);
		
		// The Accept button on the received list forwards to the engine's SendInvitation method.
		sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Recieved_Accept"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Facebook_Recieved_Accept);
		sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Recieved_Cancel"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Facebook_Recieved_Cancel);
		
		sc_GuiManager.unityObjects["Tab_Buttons_GameRequest_Accept"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_GameRequest_Accept);
		sc_GuiManager.unityObjects["Tab_Buttons_GameRequest_Decline"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_GameRequest_Decline);
		
		// This slider forwards its value to the same engine method as the join-game slider.
		sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play_MoneySlider"].GetComponent<UISlider>().AddInputDelegate(Btn_Buttons_Facebook_Play_MoneySlider);
		
		sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play_Send"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Facebook_Play_Send);;
		sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play_Cancel"].GetComponent<UIButton>().AddInputDelegate(Btn_Buttons_Facebook_Play_Cancel);
		
		// Delete-mail confirmation answers.
		sc_GuiManager.unityObjects["Tab_Buttons_DeleteMailConfirmation_Accept"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_DeleteMailConfirmation_Accept);
		sc_GuiManager.unityObjects["Tab_Buttons_DeleteMailConfirmation_Cancel"].GetComponent<UIButton>().AddInputDelegate(Tab_Buttons_DeleteMailConfirmation_Cancel);
    }

    #region MainMenu
    /// <summary>
    /// The input delegate is called for every pointer event on the button, such as press, release
    /// and move. The TAP check turns this into one engine call per tap. The handlers below follow
    /// the same pattern unless noted.
    /// </summary>
    public void Btn_Buttons_Menu_MainMenu_FacebookLogin(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Menu_MainMenu_FacebookLoginLogic();
        }

    }
    /// <summary>
    /// Guest login: one engine call per tap.
    /// </summary>
    public void Btn_Buttons_Menu_MainMenu_GuestLogin(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Menu_MainMenu_GuestLoginLogic();
        }
    }

    #endregion   
    #region MoneyMenu
    /// <summary>
    /// Real money option.
    /// </summary>
    public void Btn_Buttons_MoneyMenu_RealMoney(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_MoneyMenu_RealMoney();
        }
    }
    /// <summary>
    /// Virtual money option.
    /// </summary>
    public void Btn_Buttons_MoneyMenu_VirtualMoney(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_MoneyMenu_VirtualMoney();
        }
    }
    /// <summary>
    /// Back from the money menu.
    /// </summary>
    public void Btn_Buttons_MoneyMenu_Back(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_MoneyMenu_Back();
        }
    }
    #endregion
    #region RealMoney
    /// <summary>
    /// Login on the real-money form.
    /// </summary>
    public void Btn_Buttons_RealMoney_Login(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_Login();
        }
    }
    /// <summary>
    /// Register on the real-money form.
    /// </summary>
    public void Btn_Buttons_RealMoney_Register(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_Register();
        }
    }
    /// <summary>
    /// The handler name says GamyTech, but it calls the engine's JoinTelneLia method, matching the
    /// object key it is registered under.
    /// </summary>
    public void Btn_Buttons_RealMoney_JoinGamyTech(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_JoinTelneLia();
        }
    }
    /// <summary>
    /// Back from the real-money form.
    /// </summary>
    public void Btn_Buttons_RealMoney_Back(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_Back();
        }
    }

    /// <summary>
    /// Tapping the email field hands editing of that field to the engine. The same holds for the
    /// other Input handlers below.
    /// </summary>
    public void Btn_Buttons_RealMoney_InputEmail(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_InputEmail();

        }
    }
    public void Btn_Buttons_RealMoney_InputPassword(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_InputPassword();
        }
    }
    public void Btn_Buttons_RealMoney_InputRePassword(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_InputRePassword();
        }
    }
    public void Btn_Buttons_RealMoney_InputAmount(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_InputAmount();
        }
    }
    public void Btn_Buttons_RealMoney_InputCoupon(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_InputCoupon();
        }
    }
    /// <summary>
    /// Shared by both PaymentBack buttons registered in OnFinishedInitGameObjects.
    /// </summary>
    public void Btn_Buttons_RealMoney_PaymentBack(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_PaymentBack();
        }
    }
    /// <summary>
    /// Cash-in request on the payment panel.
    /// </summary>
    public void Btn_Buttons_RealMoney_CashIn(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_CashIn();
        }
    }
    /// <summary>
    /// Shared by the AddCC and AddCC_First buttons.
    /// </summary>
    public void Btn_Buttons_RealMoney_AddNewCC(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_AddNewCC();
        }
    }
    public void Btn_Buttons_RealMoney_InputCCNumber(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_InputCCNumber();
        }
    }
    public void Btn_Buttons_RealMoney_InputExpired(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_InputExpired();
        }
    }
    public void Btn_Buttons_RealMoney_InputcardCVC(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_InputcardCVC();
        }
    }
    public void Btn_Buttons_RealMoney_NewCC_InputFullName(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_NewCC_InputFullName();
        }
    }
    public void Btn_Buttons_RealMoney_NewCC_InputEmail(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_NewCC_InputEmail();
        }
    }
    /// <summary>
    /// Submit on the new-card form; the engine method keeps the SubmitmCC spelling.
    /// </summary>
    public void Btn_Buttons_RealMoney_SubmitmCC(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_SubmitmCC();
        }
    }
    /// <summary>
    /// Back from the new-card form.
    /// </summary>
    public void Btn_Buttons_RealMoney_NewCCBack(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_NewCCBack();
        }
    }
    /// <summary>
    /// Terms-of-use link on the new-card form.
    /// </summary>
    public void Btn_Buttons_RealMoney_NewCC_TermOfUse(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_RealMoney_NewCC_TermOfUse();
        }
    }
    #endregion

    #region LOBBY
    /// <summary>
    /// Lobby handlers forward to the engine's ...Logic methods.
    /// </summary>
    public void Btn_Buttons_Menu_Lobby_JoinGame(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Menu_Lobby_JoinGameLogic();
        }
    }
    public void Btn_Buttons_Menu_Lobby_Credits(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Menu_Lobby_CreditsLogic();
        }
    }
    public void Btn_Buttons_Menu_Lobby_AddChips(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Menu_Lobby_AddChipsLogic();
        }
    }
    public void Btn_Buttons_Menu_Lobby_Back(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Menu_Lobby_BackLogic();
        }
    }
    /// <summary>
    /// Shared by the lobby and join-game message center buttons.
    /// </summary>
    public void Btn_Buttons_Menu_MessageCenter(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Menu_MessageCenter();
        }
    }
    public void Tab_Buttons_Menu_MessageCenter_Back(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Tab_Buttons_Menu_MessageCenter_BackLogic();
        }
    }

    /// <summary>
    /// Attached to the tablet or phone credits object, depending on isTabletDevice at registration.
    /// </summary>
    public void Btn_Buttons_Menu_Lobby_CreditTex(ref POINTER_INFO ptr)
    {
        if ((ptr).evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Menu_Lobby_CreditTexLogic();
        }
    }
    #endregion
    #region Tab InApp
    /// <summary>
    /// Back from the in-app purchase panel.
    /// </summary>
    public void Tab_Buttons_Menu_InApp_Back(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Tab_Buttons_Menu_InApp_BackLogic();
        }
    }
    public void Tab_Buttons_Menu_InApp_Pack25K(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
        }
    }
    /// <summary>
    /// Each pack handler builds its pack with a static SC_InAppPurchaseKit factory and passes it to
    /// the single engine purchase method, so all packs go through one purchase path.
    /// </summary>
    public void Tab_Buttons_Menu_InApp_Pack50K(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Input_InApp_BuyKitLogic(SC_InAppPurchaseKit.Get50Pack());
        }
    }
    public void Tab_Buttons_Menu_InApp_Pack225K(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Input_InApp_BuyKitLogic(SC_InAppPurchaseKit.Get225Pack());
        }
    }
    /// <summary>
    /// Registered for the Pack5M key; it passes the result of Get5KPack.
    /// </summary>
    public void Tab_Buttons_Menu_InApp_Pack5M(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Input_InApp_BuyKitLogic(SC_InAppPurchaseKit.Get5KPack());
        }
    }

    /// <summary>
    /// Registered under the Pack1.5M key.
    /// </summary>
    public void Tab_Buttons_Menu_InApp_Pack1500K(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Input_InApp_BuyKitLogic(SC_InAppPurchaseKit.Get1500Pack());
        }
    }
    #region new IAP part
    /// <summary>
    /// Second group of pack handlers, using the same pattern as above.
    /// </summary>
    public void Tab_Buttons_Menu_InApp_Pack675K(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Input_InApp_BuyKitLogic(SC_InAppPurchaseKit.Get675Pack());
        }
    }
    /// <summary>
    /// Registered for the Pack25M key; it passes the result of Get25KPack.
    /// </summary>
    public void Tab_Buttons_Menu_InApp_Pack25M(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Input_InApp_BuyKitLogic(SC_InAppPurchaseKit.Get25KPack());
        }
    }
    /// <summary>
    /// Registered for the Pack100M key; it passes the result of Get100KPack.
    /// </summary>
    public void Tab_Buttons_Menu_InApp_Pack100M(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Input_InApp_BuyKitLogic(SC_InAppPurchaseKit.Get100KPack());
        }
    }

    #endregion
    #endregion
    #region JoinGame
    /// <summary>
    /// Invite a friend from the join-game screen.
    /// </summary>
    public void Btn_Buttons_Menu_JoinGame_AddFriend(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Menu_JoinGame_AddFriend();
        }
    }
    /// <summary>
    /// Start a match against a random opponent.
    /// </summary>
    public void Btn_Buttons_Menu_JoinGame_RandomOpponent(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Menu_JoinGame_RandomOpponent();
        }
    }
    /// <summary>
    /// Reacts to DRAG instead of TAP, so the engine gets the slider's current Value on each drag
    /// step. The slider is looked up by key again on every call rather than cached.
    /// </summary>
    public void Btn_Buttons_Menu_JoinGame_MoneySlider(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Menu_JoinGame_MoneySlider(sc_GuiManager.unityObjects["Btn_Buttons_Menu_JoinGame_MoneySlider"].GetComponent<UISlider>().Value);
        }
    }
    /// <summary>
    /// Back from the join-game screen.
    /// </summary>
    public void Btn_Buttons_JoinGame_Back(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_JoinGame_Back();
        }
    }

    #endregion

    #region Game
	
	/// <summary>
	/// Each column wrapper binds its own index, so the column that receives a dropped coin is the
	/// button's index, not whatever the pointer is over at release.
	/// </summary>
	public void Btn_Col00 (ref POINTER_INFO ptr) { Btn_Col(ptr, 0);}
	public void Btn_Col01 (ref POINTER_INFO ptr) { Btn_Col(ptr, 1);}
	public void Btn_Col02 (ref POINTER_INFO ptr) { Btn_Col(ptr, 2);}
	public void Btn_Col03 (ref POINTER_INFO ptr) { Btn_Col(ptr, 3);}
	public void Btn_Col04 (ref POINTER_INFO ptr) { Btn_Col(ptr, 4);}
	public void Btn_Col05 (ref POINTER_INFO ptr) { Btn_Col(ptr, 5);}
	public void Btn_Col06 (ref POINTER_INFO ptr) { Btn_Col(ptr, 6);}
	
	/// <summary>
	/// Does nothing unless the engine reports CanPlay and not GameOver, and in that case isClicked
	/// is left unchanged. A PRESS records the time and arms the click. A RELEASE or TAP while armed
	/// clears the flag and drops a coin in _BtnIndex. While armed, any event at least timeToWait
	/// after the press with a collider hit shows the preview for that collider's object name.
	/// Example: a press at 5.00 on column 3, a drag at 5.05 (no preview), a drag at 5.12 over a
	/// collider (preview shown), then a release drops into column 3.
	/// </summary>
	public void Btn_Col(POINTER_INFO ptr, int _BtnIndex)
	{
		if (sc_ForInALine_GameEngine.CanPlay 
		&& !sc_ForInALine_GameEngine.GameOver)
		{
			// The press is only recorded here. On this same call the preview test below fails,
			// because Time.time equals startTime, which is less than startTime + 0.1.
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
			{
				isClicked = true;
				startTime = Time.time;
			}
			
			// A TAP with no earlier PRESS leaves isClicked false, so it drops nothing.
			if (isClicked)
			{
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE 
				|| ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) 
				{
					// The flag is cleared before the drop, so the preview branch below is skipped
					// on this same call.
					isClicked = false;
					sc_ForInALine_GameEngine.Btn_ColDropCoin(_BtnIndex);
				}
			}
			
			// The preview is chosen by the hit collider's object name, not by _BtnIndex, so it
			// follows the pointer across columns.
			if (ptr.hitInfo.collider != null && isClicked && Time.time >= startTime + timeToWait) 
			{
				sc_ForInALine_GameEngine.Btn_ColShowCol (ptr.hitInfo.collider.gameObject.name);
			}
			
			else if (isClicked && ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) 
			{
				// This hide branch runs on MOVE_OFF only when the preview branch did not match,
				// that is, with no collider hit or before the delay passed. Clearing the flag
				// means a later release drops nothing.
				isClicked = false;
				sc_ForInALine_GameEngine.Btn_ColHideCol ();
			}
		}
	}
	
	/// <summary>
	/// Closes whichever result panel was shown. The lose, tie and win panels all route here.
	/// </summary>
	public void Tab_Buttons_Game_AfterGameEnds (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			sc_ForInALine_GameEngine.Tab_Buttons_Game_AfterGameEnds();
        }
	}
	
	/// <summary>
	/// Opens chat through the engine.
	/// </summary>
	public void Btn_Button_Game_Chat (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			sc_ForInALine_GameEngine.Btn_Button_Game_ChatLogic();
        }
	}
	
	/// <summary>
	/// Reads the toggle's StateName at tap time and passes it along, so the engine decides from
	/// that name.
	/// </summary>
	public void Btn_Button_Game_ChatIcon (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			sc_ForInALine_GameEngine.Btn_Button_Game_ChatIconLogic(sc_GuiManager.unityObjects["Btn_Button_Game_ChatIcon"].GetComponent<UIStateToggleBtn>().StateName);
        }
	}
	
	/// <summary>
	/// Same pattern for the sound toggle: its current state name goes to the engine.
	/// </summary>
	public void Btn_Button_Game_SoundIcon (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			sc_ForInALine_GameEngine.Btn_Button_Game_SoundIconLogic(sc_GuiManager.unityObjects["Btn_Button_Game_SoundIcon"].GetComponent<UIStateToggleBtn>().StateName);
		}
	}
	
	public void Btn_Buttons_EndGame_ChangeOpponent(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
        }
    }
    /// <summary>
    /// End-game action: double the bet.
    /// </summary>
    public void Btn_Buttons_EndGame_DoubleTheBet(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_EndGame_DoubleTheBetLogic();
        }
    }
    /// <summary>
    /// End-game back.
    /// </summary>
    public void Btn_Buttons_EndGame_Back(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_EndGame_Back();
        }
    }
    /// <summary>
    /// Leave the match from the end-game screen.
    /// </summary>
    public void Btn_Buttons_EndGame_Leave(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_EndGame_LeaveLogic();
        }
    }

    /// <summary>
    /// Ask the opponent for a rematch.
    /// </summary>
    public void Btn_Buttons_EndGame_Rematch(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_EndGame_RematchLogic();
        }
    }
    public void Btn_Buttons_Rematch_Back(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
        }
    }
    /// <summary>
    /// Accept an incoming rematch offer.
    /// </summary>
    public void Btn_Buttons_Rematch_Accept(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Rematch_AcceptLogic();
        }
    }
    /// <summary>
    /// Decline an incoming rematch offer.
    /// </summary>
    public void Btn_Buttons_Rematch_Decline(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Rematch_DeclineLogic();
        }
    }

    /// <summary>
    /// Registered under the key Btn_Buttons_Waiting_BackLogic; it leaves the waiting screen through
    /// the engine.
    /// </summary>
    public void Btn_Buttons_Waiting_Back(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
			sc_ForInALine_GameEngine.Btn_Buttons_Waiting_BackLogic();
        }
    }
    #endregion

    #region Facebook
    /// <summary>
    /// Back from the Facebook screen.
    /// </summary>
    public void Btn_Buttons_Facebook_Back(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Facebook_Back();
        }
    }
    /// <summary>
    /// Asks the engine for a logout confirmation rather than logging out directly.
    /// </summary>
    public void Btn_Buttons_Facebook_LogOut(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.LogOutfBConfirmation();
        }
    }
    /// <summary>
    /// Confirms logout.
    /// </summary>
    public void Tab_Buttons_LogOutConfirmation_Accept(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Tab_Buttons_LogOutConfirmation_Accept();
        }
    }
    /// <summary>
    /// Keeps the session.
    /// </summary>
    public void Tab_Buttons_LogOutConfirmation_Cancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Tab_Buttons_LogOutConfirmation_Cancel();
        }
    }
    /// <summary>
    /// Switches to the invite list.
    /// </summary>
    public void Btn_Buttons_Facebook_InviteList(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Facebook_InviteList();
        }
    }
    /// <summary>
    /// Switches to the play list.
    /// </summary>
    public void Btn_Buttons_Facebook_PlayList(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Facebook_PlayList();
        }
    }
    /// <summary>
    /// Switches to the received list.
    /// </summary>
    public void Btn_Buttons_Facebook_Recieved(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Facebook_Recieved();
        }
    }
    /// <summary>
    /// Friend search on the Facebook screen.
    /// </summary>
    public void Tab_Buttons_SearchFriend(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Tab_Buttons_SearchFriend();
        }
    }
    /// <summary>
    /// The Accept button calls the engine's SendInvitation method rather than a method named
    /// Accept.
    /// </summary>
    public void Btn_Buttons_Facebook_Recieved_Accept(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Facebook_Recieved_SendInvitation();
            
        }
    }
    /// <summary>
    /// Dismisses the received item.
    /// </summary>
    public void Btn_Buttons_Facebook_Recieved_Cancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Facebook_Recieved_Cancel();
        }
    }
    /// <summary>
    /// Send forwards to the engine's friends-lounge play method.
    /// </summary>
    public void Btn_Buttons_Facebook_Play_Send(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Input_FriendsLounge_PlayFriendsLogic();
        }
    }
    /// <summary>
    /// Cancels the friend-play setup.
    /// </summary>
    public void Btn_Buttons_Facebook_Play_Cancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Facebook_Play_Cancel();
        }
    }
	/// <summary>
	/// Shares the join-game slider's engine method. Whichever slider was dragged last sets the
	/// value the engine holds.
	/// </summary>
	public void Btn_Buttons_Facebook_Play_MoneySlider(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            sc_ForInALine_GameEngine.Btn_Buttons_Menu_JoinGame_MoneySlider(sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play_MoneySlider"].GetComponent<UISlider>().Value);
        }
    }
    /// <summary>
    /// Confirms mail deletion.
    /// </summary>
    public void Tab_Buttons_DeleteMailConfirmation_Accept(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Tab_Buttons_DeleteMailConfirmation_Accept();
        }
    }
    /// <summary>
    /// Cancels mail deletion.
    /// </summary>
    public void Tab_Buttons_DeleteMailConfirmation_Cancel(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Tab_Buttons_DeleteMailConfirmation_Cancel();
        }
    }
    /// <summary>
    /// Accepts an incoming game request.
    /// </summary>
    public void Tab_Buttons_GameRequest_Accept(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Tab_Buttons_GameRequest_Accept();
        }
    }
    /// <summary>
    /// Declines an incoming game request.
    /// </summary>
    public void Tab_Buttons_GameRequest_Decline(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            sc_ForInALine_GameEngine.Tab_Buttons_GameRequest_Decline();
        }
    }

    #endregion
}
