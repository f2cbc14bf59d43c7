/*
 * Runs the match flow for a four-in-a-row game, tying the kits for the multiplayer server, the
 * App42 backend, Facebook, the database and in-app purchases to one shared set of fields. OnEnable
 * attaches this object's handlers to static events those kits raise, and OnDisable detaches every
 * one of them. Awake then locates the kit components by scene object name and creates a fresh
 * UserInfo carrying the device identifier. Start runs only when the GUI manager reports IsOk: it
 * initialises each service and caches scroll lists and templates from the GUI manager's object
 * table. It then fills the room range.
 */
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;
using com.shephertz.app42.gaming.multiplayer.client.command;

public partial class SC_ForInALine_GameEngine : MonoBehaviour
{
	/// <summary>
	/// Room capacity bounds: a room holds at most two users and needs at least one.
	/// </summary>
	const int maxUserPerRoom = 2;
	const int minUserPerRoom = 1;
	const float timeForTurnBaseRoom = 60f;
	const float timerPerTurn = 31f;//31
	const float timeForJoinRoomAgain = 5f;
	const int NumberOfAttpemts = 3;
	
	/// <summary>
	/// Public so other classes can read it; being const, its value is compiled into those classes
	/// too.
	/// </summary>
	public const float startbotTime = 15f;

	Constants constants;
	
	SC_DataBaseKit sc_DataBaseKit;
	SC_GuiManager sc_GuiManager;
	SC_AppWarpKit sc_AppWarpKit;
	SC_App42Kit sc_App42Kit;
	
	/// <summary>
	/// One of two token prefabs; this part never picks between them.
	/// </summary>
	public GameObject prefabCoinIphone5;//the prefab of the token
	public GameObject prefabCoinIpad2;//the prefab of the token
	
	[HideInInspector]
	public bool canPlay;//true if you can play 
	[HideInInspector]
	public bool gameOver;//true if the game is over
	public List<AnimationClip> animationClips;
	
	/////////////////.
	List<float> ArrowPositionsIphone5 = new List<float>(){-3.16f,-2.12f,-1.06f,0,1.06f,2.12f,3.2f,7};//position of the arrow above each column
	/// <summary>
	/// Eight entries, matching the eight in the list above but with wider spacing.
	/// </summary>
	List<float> ArrowPositionsIpad2 = new List<float>(){-3.84f,-2.57f,-1.3f,0.013f,1.3f,2.61f,3.9f,7};//position of the arrow above each column
	/// <summary>
	/// Declared without a value, so it stays null until some code assigns one of the two lists
	/// above to it.
	/// </summary>
	List<float> ArrowPositions;//position of the arrow above each column
	Constants.UserType userType;
	
	bool shouldMoveToGame = true;
	bool userDeleted = false;
	string[] usersInLobby;
	Texture2D guestTexture;
	//facbook fields
	public static UserInfo userInfo;
	bool isLoggedOut = true;
	bool finishedMeGraph;
	bool finishedPictureGraph;
	Texture2D profilePicture;
	Texture2D OpponentPicture;
	bool isInRegisterMode;
	bool isInRegisterFacebookMode;
	/// <summary>
	/// Created empty at declaration, so reading it before anything is added finds no keys.
	/// </summary>
	Dictionary<string, object> fabebookPicURL = new Dictionary<string, object>();
	bool GotURLFromOpoonent;
	bool IsNewRegistered;
	
	/// <summary>
	/// Static and initialised once for the type, so its contents persist across instances.
	/// </summary>
	private static Dictionary<string, string> realMoney_UserDetails = new Dictionary<string, string>();
	/// <summary>
	/// Starts at Default and, being static, keeps whatever value was last set for every instance.
	/// </summary>
	private static Constants.MessageCode ErrorMessage = Constants.MessageCode.Default;
	
	
	/// <summary>
	/// Four public friend lists, each created empty so callers can add to them without a null
	/// check.
	/// </summary>
	public List<FacebookFriendInfo> FBInstalledFriends = new List<FacebookFriendInfo>();
	public List<FacebookFriendInfo> FBInstalledFriends_fbID = new List<FacebookFriendInfo>();
	public List<FacebookFriendInfo> FBInvitableFriends = new List<FacebookFriendInfo>();
	public List<FacebookFriendInfo> FBRequestsToPlay = new List<FacebookFriendInfo>(); 
	
	
	
	UIScrollList sl_FB_InstalledFriends;
	UIScrollList sl_FB_InvitableFriends;
	UIScrollList sl_MessageCenter_List;
	UIScrollList FB_MatchedFriends_list;
	
	GameObject PlayPrefab;
	GameObject InvitePrefab;
	GameObject InvitationsPrefab;
	
	public List<SC_DataBaseKit.PulledMail> _pulledMail = new List<SC_DataBaseKit.PulledMail>();
	bool pullPerformed;
	
	/// <summary>
	/// Starts at -1, which can never be a valid list index, so no friend is chosen at start.
	/// </summary>
	int ChoosenFriend = -1;
	
	
	////////////////
	public DefinedVars.CoinColor currentCoinColor;
	private List<int> freeSpotIndex;
	/// <summary>
	/// Declared but not allocated here; indexing it before it is created throws.
	/// </summary>
	private DefinedVars.CoinColor[,] gameMatrix;
	private List<KeyValuePair<int, int>> winPosList;

	private bool CurrentPlayerMovment = false;
	bool rematch = false;
	bool IsDoubleAmount = false;
	private bool waitingforRematchRequest = false;
	private bool waitingforDoubleThebetRequest = false;
	bool isGameStarted = false;
	bool isTimerActive;
	//FOR FIND MATCH SEARCH
	bool lookForRoomAgain = false;
	/// <summary>
	/// Search timers start at zero, and TimesBeforeCreatingARoom counts upward from zero.
	/// </summary>
	float LookingforRoomTime = 0;
	float currentTime = 0;
	int TimesBeforeCreatingARoom = 0;
	Dictionary<string, object> roomProperties = new Dictionary<string, object>();
	int TotalPotForRoom = 0;
	bool isRoomCreated = false;
	bool RandomOpponentPressed= false;
	bool GetOtherRoomInfo = true;
	
	//FOR FIND MATCH SEARCH
	int RoomsCounter = 0;
	List<string> RoomsFound;
	/// <summary>
	/// Empty until fillUpRoomRange runs as the last step of Start.
	/// </summary>
	List<int> RoomRange = new List<int>();
	
	bool UserWasInvited = false;
	bool RequestForGame = false;
	
	////////FOR IPHONE KEYBOARD ONLY/////
	bool isKeyBoardOpen;
	
	public TouchScreenKeyboard touchScreenKeyboard;
	
	////////FOR IPHONE KEYBOARD ONLY/////
	
	string msg = string.Empty;
	string firstMsg = string.Empty;
	
	DefinedVars.KeboardState keyboardState;
	
	Constants.moneyState MoneyState;
	int numberOfBets = 0;
	
	GameObject NewCCPrefab;
	
	
	UIScrollList scrolList;
	int NumberOfCC = 0;
	string selectedCC = string.Empty;
	bool ShouldMovetoCachInWin = false;
	
	/// <summary>
	/// A static event, so its subscriber list belongs to the type; OnEnable adds FindFriends and
	/// OnDisable removes it.
	/// </summary>
	public static event TextChanged onTextChanged;
	
	/////
	
	/// <summary>
	/// Every session starts at the main menu regardless of any earlier state.
	/// </summary>
	stateMachine CurrentStateMachine = stateMachine.MainMenu;
	
	UIScrollList credits_SL;
	GameObject creditsPref;
	
	bool isWaiting;
	bool inLobbyMenu;
	bool inApp42Lobby;
	bool inJoinGameMenu;
	/// <summary>
	/// inMainMenu starts true, and all the other location flags start false.
	/// </summary>
	bool inMainMenu = true;
	bool inGame;
	bool onCredit;
	bool onEndGameMenu;
	bool BackPressed;
	string CurrentButtonGroup = string.Empty;
	SC_GuiManager.FBWinState fbWinState;
	int Attempts_Counter;
	string LastMessage = string.Empty;
	string LastfunctionCall = string.Empty;
	bool startBot;
	float WaitForbot;
	bool bootPlayed;
	Constants.botState bootState;
	
	
	//--------------------------------- SubscribeEvents
	void OnEnable()
	{
		// Every event here is static, so each handler keeps a reference to this instance until
		// OnDisable removes it. Any handler added here needs a matching removal there, or it will
		// go on firing on a disabled or destroyed object. Enabling twice without disabling in
		// between adds each handler twice, so each would then run twice per event.
		SC_GuiManager.OnFinishedInitGameObjects += OnFinishedInitGameObjects;
		
		//App42 events
		SC_Listener_App42.onCreatedUserApp42 += onCreatedUserApp42;
		SC_Listener_App42.OnExceptionFromApp42 += OnExceptionFromApp42;
		SC_Listener_App42.onGetUser += GetUser;
		//AppWarp events
		SC_Listener_AppWarp.onConnectToAppWarp += onConnectToAppWarp;
		SC_Listener_AppWarp.OnJoinLobbyDone += OnJoinLobbyDone;
		SC_Listener_AppWarp.OnGetLiveLobbyInfoDone += OnGetLiveLobbyInfoDone;
		SC_Listener_AppWarp.onDisconnectFromAppWarp += onDisconnectFromAppWarp;
		SC_Listener_AppWarp.OnMatchedRooms += OnGetMatchedRoomsDone;
		SC_Listener_AppWarp.OnSubscribeToRoom += onSubscribeToRoom;
		SC_Listener_AppWarp.OnUnSubscribeToRoom += onUnSubscribeToRoom;
		SC_Listener_AppWarp.OnJoinToRoom += OnJoinToRoom;
		SC_Listener_AppWarp.OnLeaveFromRoom += OnLeaveFromRoom;
		SC_Listener_AppWarp.OnCreateRoomDone += OnCreateRoomDone;
		SC_Listener_AppWarp.OnDeleteRoomDone += OnDeleteRoomDone;
		SC_Listener_AppWarp.onGetLiveRoomInfo += OnGetLiveRoomInfo;
		
		SC_Listener_AppWarp.OnSendPrivateUpdate += OnSendPrivateUpdate;
		SC_Listener_AppWarp.OnSendUpdate += OnSendUpdate;
		SC_Listener_AppWarp.OnSendChat += OnSendChat;
		SC_Listener_AppWarp.OnSendPrivateChat += OnSendPrivateChat;
		SC_Listener_AppWarp.OnSendMove += OnSendMove;
		
		SC_Listener_AppWarp.OnStartGameDone += OnStartGameDone;
		SC_Listener_AppWarp.OnStopGameDone += OnStopGameDone;
		SC_Listener_AppWarp.OnRoomCreated += OnRoomCreated;
		SC_Listener_AppWarp.OnUserJoinRoom += OnUserJoinRoom;
		SC_Listener_AppWarp.OnUserLeftRoom += OnUserLeftRoom;
		SC_Listener_AppWarp.OnChatReceived += OnChatReceived;
		SC_Listener_AppWarp.OnUpdatePeersReceived += OnUpdatePeersReceived;
		SC_Listener_AppWarp.OnPrivateUpdateReceived += OnPrivateUpdateReceived;
		SC_Listener_AppWarp.OnPrivateChatReceived += OnPrivateChatReceived;
		SC_Listener_AppWarp.OnMoveCompleted += OnMoveCompleted;
		SC_Listener_AppWarp.OnGameStarted += OnGameStarted;
		SC_Listener_AppWarp.OnGameStopped += OnGameStopped;
		SC_Listener_AppWarp.OnUserPaused += OnUserPaused;
		SC_Listener_AppWarp.OnUserResumed += OnUserResumed;
		SC_Listener_AppWarp.OnGetMoveHistoryDone += OnGetMoveHistoryDone;
		
		//Facebook events
		FacebookKit.OnLoginCallBack += LoginCallBack;
		FacebookKit.OnFriendsInviteCallBack += OnFriendsInviteCallBack;
		FacebookKit.OnMeGraphCallBack += OnMeGraphCallBack;
		FacebookKit.OnPictureProfileGraphCallBack += OnPictureProfileGraphCallBack;
		FacebookKit.OnFBInitComplete += FBInitComplete;
		//DataBase events
		SC_DataBaseKit.OnSignToServer += OnSignToServer;
		SC_DataBaseKit.CurrentBalance += UpdateCurrentBalance;
		SC_DataBaseKit.UpdateVirtualCurrency += UpdateVirtualCurrency;
		
		SC_DataBaseKit.UpdateRealCurrency += UpdateRealCurrency;
		
		SC_DataBaseKit.OnEmailLoginResponse += OnConfirmResponse;
		
		SC_DataBaseKit.OnRegisterRealCurrencyUser += RegisterRealMoneyUserReplied;
		SC_DataBaseKit.OnGetCreditCards += CreateListOfCreditCard;
		
		//Credit card- deposite - mailbox
		SC_DataBaseKit.OnDeposeMoney += DepositeMoneyReplied;
		SC_DataBaseKit.OnCreditCardInsert += InsertNewCCReplied;
		
		//Mail - mailbox
		SC_DataBaseKit.OnMailPulled += GetPulledMail;
		
		//Current game instance
		SC_DataBaseKit.OnCurrentGameInstanceId += onCurrentGameInstanceId;
		
		//Soomla InAppPurchase event
		SC_InAppPurchaseKit.onMarketPurchase += OnMarketPurchase;
		SC_InAppPurchaseKit.onMarketPurchaseStarted += OnMarketPurchaseStarted;
		SC_InAppPurchaseKit.onMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		SC_InAppPurchaseKit.onCurrencyBalanceChanged += OnCurrencyBalanceChanged;
		SC_InAppPurchaseKit.onSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		
		
		FacebookKit.OnInstalledFriendsGraphCallBack += GetInstalledFriendsGraphCallBack;
		FacebookKit.OnInvitableFriendsGraphCallBack += GetInvitableFriendsGraphCallBack;
		
		onTextChanged += FindFriends;
	}
	
	
	
	
	/// <summary>
	/// Mirrors OnEnable handler for handler, including onTextChanged. Removing a handler that was
	/// never added does nothing, so calling this early is harmless.
	/// </summary>
	void OnDisable()
	{
		SC_GuiManager.OnFinishedInitGameObjects -= OnFinishedInitGameObjects;
		//App42 events
		SC_Listener_App42.onCreatedUserApp42 -= onCreatedUserApp42;
		SC_Listener_App42.OnExceptionFromApp42 -= OnExceptionFromApp42;
		SC_Listener_App42.onGetUser -= GetUser;
		//AppWarp events
		SC_Listener_AppWarp.onConnectToAppWarp -= onConnectToAppWarp;
		SC_Listener_AppWarp.OnJoinLobbyDone -= OnJoinLobbyDone;
		SC_Listener_AppWarp.OnGetLiveLobbyInfoDone -= OnGetLiveLobbyInfoDone;
		SC_Listener_AppWarp.onDisconnectFromAppWarp -= onDisconnectFromAppWarp;
		SC_Listener_AppWarp.OnMatchedRooms -= OnGetMatchedRoomsDone;
		SC_Listener_AppWarp.OnSubscribeToRoom -= onSubscribeToRoom;
		SC_Listener_AppWarp.OnUnSubscribeToRoom -= onUnSubscribeToRoom;
		SC_Listener_AppWarp.OnJoinToRoom -= OnJoinToRoom;
		SC_Listener_AppWarp.OnLeaveFromRoom -= OnLeaveFromRoom;
		SC_Listener_AppWarp.OnCreateRoomDone -= OnCreateRoomDone;
		SC_Listener_AppWarp.OnDeleteRoomDone -= OnDeleteRoomDone;
		SC_Listener_AppWarp.onGetLiveRoomInfo -= OnGetLiveRoomInfo;
		
		SC_Listener_AppWarp.OnSendPrivateUpdate -= OnSendPrivateUpdate;
		SC_Listener_AppWarp.OnSendUpdate -= OnSendUpdate;
		SC_Listener_AppWarp.OnSendChat -= OnSendChat;
		SC_Listener_AppWarp.OnSendPrivateChat -= OnSendPrivateChat;
		SC_Listener_AppWarp.OnSendMove -= OnSendMove;
		
		SC_Listener_AppWarp.OnStartGameDone -= OnStartGameDone;
		SC_Listener_AppWarp.OnStopGameDone -= OnStopGameDone;
		SC_Listener_AppWarp.OnRoomCreated -= OnRoomCreated;
		SC_Listener_AppWarp.OnUserJoinRoom -= OnUserJoinRoom;
		SC_Listener_AppWarp.OnUserLeftRoom -= OnUserLeftRoom;
		SC_Listener_AppWarp.OnChatReceived -= OnChatReceived;
		SC_Listener_AppWarp.OnUpdatePeersReceived -= OnUpdatePeersReceived;
		SC_Listener_AppWarp.OnPrivateUpdateReceived -= OnPrivateUpdateReceived;
		SC_Listener_AppWarp.OnPrivateChatReceived -= OnPrivateChatReceived;
		SC_Listener_AppWarp.OnMoveCompleted -= OnMoveCompleted;
		SC_Listener_AppWarp.OnGameStarted -= OnGameStarted;
		SC_Listener_AppWarp.OnGameStopped -= OnGameStopped;
		SC_Listener_AppWarp.OnUserPaused -= OnUserPaused;
		SC_Listener_AppWarp.OnUserResumed -= OnUserResumed;
		SC_Listener_AppWarp.OnGetMoveHistoryDone -= OnGetMoveHistoryDone;
		
		//Facebook events
		FacebookKit.OnLoginCallBack -= LoginCallBack;
		FacebookKit.OnFriendsInviteCallBack -= OnFriendsInviteCallBack;
		FacebookKit.OnMeGraphCallBack -= OnMeGraphCallBack;
		FacebookKit.OnPictureProfileGraphCallBack -= OnPictureProfileGraphCallBack;
		FacebookKit.OnFBInitComplete -= FBInitComplete;
		//DataBase events
		SC_DataBaseKit.OnSignToServer -= OnSignToServer;
		SC_DataBaseKit.CurrentBalance -= UpdateCurrentBalance;
		SC_DataBaseKit.UpdateVirtualCurrency -= UpdateVirtualCurrency;
		SC_DataBaseKit.UpdateRealCurrency -= UpdateRealCurrency;
		
		SC_DataBaseKit.OnEmailLoginResponse -= OnConfirmResponse;
		
		SC_DataBaseKit.OnRegisterRealCurrencyUser -= RegisterRealMoneyUserReplied;
		
		SC_DataBaseKit.OnGetCreditCards -= CreateListOfCreditCard;
		//Credit card- deposite - mailbox
		SC_DataBaseKit.OnDeposeMoney -= DepositeMoneyReplied;
		SC_DataBaseKit.OnCreditCardInsert -= InsertNewCCReplied;
		
		//Mail - mailbox
		SC_DataBaseKit.OnMailPulled -= GetPulledMail;
		
		//Current game instance
		SC_DataBaseKit.OnCurrentGameInstanceId -= onCurrentGameInstanceId;
		
		//Soomla InAppPurchase event
		SC_InAppPurchaseKit.onMarketPurchase -= OnMarketPurchase;
		SC_InAppPurchaseKit.onMarketPurchaseStarted -= OnMarketPurchaseStarted;
		SC_InAppPurchaseKit.onMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
		SC_InAppPurchaseKit.onCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
		SC_InAppPurchaseKit.onSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
		
		FacebookKit.OnInstalledFriendsGraphCallBack -= GetInstalledFriendsGraphCallBack;
		FacebookKit.OnInvitableFriendsGraphCallBack -= GetInvitableFriendsGraphCallBack;
		
		onTextChanged -= FindFriends;
	}
	
	
	///////////////////////////// AWAKE(Initialize the kits)//////////////////////////
	void Awake()
	{
		// These fields are private and not serialised, so they begin null and each lookup runs. If
		// no object has the given name, Find returns null and GetComponent throws.
		if(sc_GuiManager == null)
			sc_GuiManager = GameObject.Find ("SC_GuiManager").GetComponent<SC_GuiManager>();
		
		// The database kit lives on the same scene object as the GUI manager, not on an object of
		// its own.
		if(sc_DataBaseKit == null)
			sc_DataBaseKit = GameObject.Find ("SC_GuiManager").GetComponent<SC_DataBaseKit>();
		
		if(sc_AppWarpKit == null)
			sc_AppWarpKit = GameObject.Find ("SC_AppWarpKit").GetComponent<SC_AppWarpKit>();
		
		if(sc_App42Kit == null)
			sc_App42Kit = GameObject.Find ("SC_App42Kit").GetComponent<SC_App42Kit>();
		
		constants = new Constants();
		
		// Creates the UserInfo before Start and the service callbacks can read it.
		userInfo = new UserInfo();
		
		userInfo.deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
	}
	
	///////////////////////////// START//////////////////////////
	void Start()
	{
		
		// When IsOk is false, nothing below runs: no service is initialised and every cached list
		// and template stays null.
		if(sc_GuiManager.IsOk)
		{
			//Initialize the api key and secret key inside FaceBookKits,App42Kit,AppWarpKit,SoomlaInAppPurchaseKit
			FacebookKit.InitFacebook();
			// App42 and the multiplayer service get the same key pair from getConstant().
			SC_App42Kit.App42Init(getConstant().GetApiKey,getConstant().getSecretKey);
			SC_AppWarpKit.WarpInit(getConstant().GetApiKey,getConstant().getSecretKey);
			// Passes a fixed store identifier string when setting up in-app purchases.
			SC_InAppPurchaseKit.Initialize("com.telnelia.connect4friends");
			
			//Create and attach the array list for all the gameobject and class place holder for easy acces via other class
			if(!sc_GuiManager.isTabletDevice)
			{
				credits_SL = sc_GuiManager.unityObjects["Credits_sl"].GetComponent<UIScrollList>();
				creditsPref = sc_GuiManager.unityObjects["Credits"];
				
				// Adds one list item built from the Credits object and names it. The source object
				// is hidden only afterwards, because a Unity copy of an inactive object would
				// itself start inactive.
				IUIListObject ConnectFBToPlay = 
					credits_SL.CreateItem(creditsPref);
				ConnectFBToPlay.gameObject.name = "Credits";
				creditsPref.SetActive(false);
			}
			
			// Each key used here must be present in sc_GuiManager.unityObjects, or the lookup
			// fails.
			sl_FB_InstalledFriends = 
				sc_GuiManager.unityObjects["FB_List_Play"].GetComponent<UIScrollList>();
			
			sl_FB_InvitableFriends = 
				sc_GuiManager.unityObjects["FB_List_Invite"].GetComponent<UIScrollList>();
			
			sl_MessageCenter_List =
				sc_GuiManager.unityObjects["FB_List_Recieved"].GetComponent<UIScrollList>();
			
			FB_MatchedFriends_list =
				sc_GuiManager.unityObjects["FB_MatchedFriends_list"].GetComponent<UIScrollList>();
			
			NewCCPrefab = sc_GuiManager.unityObjects["CreditCard"];
			
			//Prefabs
			PlayPrefab = sc_GuiManager.unityObjects["FB_Play"];
			InvitePrefab = sc_GuiManager.unityObjects["FB_Invite"];
			InvitationsPrefab = sc_GuiManager.unityObjects["FB_Recieved"];
			//Disable the prefab
			PlayPrefab.SetActive(false);
			InvitePrefab.SetActive(false);
			InvitationsPrefab.SetActive(false);
			
			// Credit card list and its template. The template is hidden, like the Facebook ones,
			// so only items made from it appear.
			scrolList = sc_GuiManager.unityObjects["CC_List"].GetComponent<UIScrollList>();
			NewCCPrefab.SetActive(false);
			//Fill up the room range
			fillUpRoomRange();
		}
	}
}
