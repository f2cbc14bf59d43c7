/*
 * Sends account, currency, mail, payment and credit-card requests to one remote endpoint and
 * reports the results through static events. Each public method only starts a coroutine. That
 * coroutine builds a string dictionary whose "Service" entry names the server operation,
 * serializes it with MiniJSON, posts it as the single form field "JSON", and waits until the WWW
 * request completes. Many replies are then read either as a raw "True" string or as a JSON object
 * with fixed keys, and the matching event fires only if it has subscribers. The events are static
 * and carry no request id, so every subscriber hears replies from every instance, in whatever
 * order the requests finish. A successful payment chains into UpdateUserRealCurrency, so it later
 * raises UpdateRealCurrency as well.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SC_DataBaseKit : MonoBehaviour {
	/// <summary>
	/// Selects the "Action" field in both currency updates: Addition sends "+" and Subtraction
	/// sends "-".
	/// </summary>
	public enum CurrencyAction{Addition , Subtraction};
	
	/// <summary>
	/// Endpoint used by most coroutines, copied from Constants.addressToDB when the component is
	/// created. DeleteUser and confirmPayment read Constants.addressToDB directly instead of this
	/// field.
	/// </summary>
	private string address = Constants.addressToDB;

	public delegate void DataBaseKitSignedServerCallBack(bool _IsSuccess , string _Reply);
	/// <summary>
	/// Raised by SignUp with (true, reply text) when the transport reported no error, or with
	/// (false, w.error) otherwise.
	/// </summary>
	public static event DataBaseKitSignedServerCallBack OnSignToServer;
	
	public delegate void DataBaseKitSignedServerGuestCallBack(bool _IsSuccess , string _Reply);
	public static event DataBaseKitSignedServerGuestCallBack OnSignGuestToServer;
	
	public delegate void ValueFromDataBase(string VirtualCurrency , string RealCurrency);
	/// <summary>
	/// Raised by ReturnCurrencyAmount with the virtual and real balances exactly as the server sent
	/// them, as strings.
	/// </summary>
	public static event ValueFromDataBase CurrentBalance;
	
	public delegate void UpatedCurrencyHandlers(string value);
	/// <summary>
	/// Both events carry the new balance text: UpdateVirtualCurrency gets "CurrentVirtualCurrency"
	/// and UpdateRealCurrency gets "CurrentRealCurrency" from the respective update replies.
	/// </summary>
	public static event UpatedCurrencyHandlers UpdateVirtualCurrency;
	public static event UpatedCurrencyHandlers UpdateRealCurrency;
	
	/// <summary>
	/// The success flag arrives as text, not as a bool. Subscribers must compare the first argument
	/// themselves.
	/// </summary>
	public delegate void EmailLoginResponseHandler(string IsSuccess , string RealCurrency , string Error);
	public static event EmailLoginResponseHandler OnEmailLoginResponse;
	
	public delegate void DataBaseKitisExistServerCallBack(bool _IsSuccess , string status);
	/// <summary>
	/// The second argument is always the fixed label "IsExist". Only the bool reflects the server
	/// reply.
	/// </summary>
	public static event DataBaseKitisExistServerCallBack isExistInDB;
	
    public delegate void DataBaseKitRegisterCallBack(bool _IsSuccess, string status);
    /// <summary>
    /// The second argument is always the fixed label "registered". Only the bool reflects the
    /// server reply.
    /// </summary>
    public static event DataBaseKitRegisterCallBack isRegistered;
	
	public delegate void RegisterRealCurrencyUserHandler(bool isSuccess , string info);
	/// <summary>
	/// The info string is the server's "Error" text, or the transport error when the reply could
	/// not be parsed as a JSON object.
	/// </summary>
	public static event RegisterRealCurrencyUserHandler OnRegisterRealCurrencyUser;

	public delegate void DeleteMailHandler();
	/// <summary>
	/// Takes no arguments and fires after any completed DeleteMail request, whatever the server
	/// answered.
	/// </summary>
	public static event DeleteMailHandler OnDeleteMail;
	
	public delegate void PulledMailHandler(List<PulledMail> pulledMail);
	/// <summary>
	/// Receives the list built by PullMailEnumerator. The list is empty, never null, when no rows
	/// were read.
	/// </summary>
	public static event PulledMailHandler OnMailPulled;

	public delegate void GetCreditCardsHandler(bool isSuccess , Dictionary<string , object> _CreditCardDictionary );
	/// <summary>
	/// On success the dictionary is the parsed nested card data. On failure it is null with
	/// isSuccess false.
	/// </summary>
	public static event GetCreditCardsHandler OnGetCreditCards;
	
	public delegate void DeposeMoneyHandler(bool isSuccess);
	public static event DeposeMoneyHandler OnDeposeMoney;
	
	public delegate void InsertCCHandler(bool isSuccess);
	public static event InsertCCHandler OnCreditCardInsert;
	
    public delegate void CurrentGameInstanceIdHandler(string _CurrentGameInstanceId);
	/// <summary>
	/// Receives the raw reply text of GetGameId, unparsed.
	/// </summary>
	public static event CurrentGameInstanceIdHandler OnCurrentGameInstanceId;
	
	
	/// <summary>
	/// Plain data holder for one mail row. PullMailEnumerator builds one per row returned by the
	/// server.
	/// </summary>
	public class PulledMail
	{
		public string id;
		public string inviterId;
		public float betAmount;
		public string inviteDate;
		/// <summary>
		/// Set true only when the row's "InviterId" text equals "True"; false for every other
		/// value.
		/// </summary>
		public bool hasPulled;
		/// <summary>
		/// Filled from the row's "State" column.
		/// </summary>
		public string moneyState;
		
		public PulledMail(string _Id , string _inviterId , float _betAmount , string _InviteDate , bool _HasPulled , string _MoneyState)
		{
			id = _Id;
			inviterId = _inviterId;
			betAmount = _betAmount;
			inviteDate = _InviteDate;
			hasPulled = _HasPulled;
			moneyState = _MoneyState ;
		}
		
	}
	
	void Start () {
		
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// Check If User Is Registered
	/// </summary>
	/// <param name="_DeviceUniqueIdentifier">The Unique Device Identifier</param>
	public void CheckIfUserRegistered(string _DeviceUniqueIdentifier)
	{
		// All public request methods follow this pattern. StartCoroutine needs this component on
		// an active GameObject, and destroying the object stops pending coroutines, so their
		// events never fire.
		StartCoroutine( CheckIfUserRegisteredIEnumerator( _DeviceUniqueIdentifier ) );
	}
	
	IEnumerator CheckIfUserRegisteredIEnumerator(string _DeviceUniqueIdentifier)
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"CheckIfUserRegistered");
		_formDictionary.Add("DeviceUniqueIdentifier" , _DeviceUniqueIdentifier);
		// The device token is always sent as an empty string for this service.
		_formDictionary.Add("DeviceToken" , "");
		// MiniJSON turns the dictionary into a JSON object string, for example
		// {"Service":"CheckIfUserRegistered","DeviceUniqueIdentifier":"abc","DeviceToken":""}.
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		Debug.Log(_dict);
		
		WWWForm form = new WWWForm();
		// The whole request travels as one form field named "JSON". The other services use the
		// same single-field format.
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		// Yielding a WWW suspends the coroutine until the download finishes, so the following
		// lines run on a later frame.
		yield return w;
		
		// The reply is only logged. No event reports whether the device is registered.
		Debug.Log(w.text);
	}
	
	/// <summary>
	/// Signs Up
	/// </summary>
	/// <param name="_GameId">The Current Game Id</param>
	/// <param name="_DeviceUniqueIdentifier">The Unique Device Identifier</param>
	/// <param name="_VirtualCurrency">The Amount Of Virtual Currency</param>
	/// <param name="_DeviceToken">The Push Notification Token</param>
	/// <param name="_FacebookId">The Facebook Id - Optional</param>
	/// <param name="_UserName">The User Name - Optional</param>
	/// <param name="_FirstName">The First Name - Optional</param>
	/// <param name="_LastName">The Last Name - Optional</param>
	/// <param name="_PictureUrl">The Picture Url - Optional</param>
	/// <param name="_RealCurrency">The Amount Of Real Currency - Optional</param>
	public void SignUp(string _GameId , string _DeviceUniqueIdentifier , int _VirtualCurrency ,string _DeviceToken = "" ,string _FacebookId ="" ,string _UserName ="" , string _FirstName ="" , string _LastName ="" , string _PictureUrl ="" , int _RealCurrency = 0)
	{
		// Optional arguments default to empty strings and zero, so a plain device sign-up needs
		// only the first three values.
		StartCoroutine( SignUpIEnumerator( _GameId , _DeviceUniqueIdentifier , _VirtualCurrency ,_DeviceToken ,  _FacebookId , _UserName  , _FirstName , _LastName , _PictureUrl , _RealCurrency) );
	}
	
	IEnumerator SignUpIEnumerator(string _GameId , string _DeviceUniqueIdentifier , int _VirtualCurrency ,string _DeviceToken , string _FacebookId ,string _UserName , string _FirstName , string _LastName , string _PictureUrl , int _RealCurrency)
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"SignUp");
		_formDictionary.Add("GameId" , _GameId);
		_formDictionary.Add("VirtualCurrency" , _VirtualCurrency.ToString());
		_formDictionary.Add("DeviceUniqueIdentifier" , _DeviceUniqueIdentifier);
		// The profile fields and RealCurrency are sent only when _FacebookId is longer than five
		// characters. The default "" (length 0) omits them; "1234567" includes all six.
		if(_FacebookId.Length > 5)
		{
			_formDictionary.Add("FacebookId" , _FacebookId);
			_formDictionary.Add("UserName" , _UserName);
			_formDictionary.Add("FirstName" , _FirstName);
			_formDictionary.Add("LastName"	 , _LastName);
			_formDictionary.Add("PictureUrl" , _PictureUrl);
			_formDictionary.Add("RealCurrency" , _RealCurrency.ToString());
		}
		
		// The caller's device token is sent under AndroidNotificationKey, while IOSNotificationKey
		// is always empty.
		_formDictionary.Add("AndroidNotificationKey" , _DeviceToken);
		_formDictionary.Add("IOSNotificationKey" , "");
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		Debug.Log(_dict);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		Debug.Log(w.text);
		
		// Success is judged only by the transport error. A reply body that reports a failure is
		// still passed on with true.
		if(w.error == null)
		{
			if(OnSignToServer != null)
			{
				OnSignToServer(true , w.text);
			}
		}
		else
		{
			if(OnSignToServer != null)
			{
				OnSignToServer(false , w.error);
			}
		}
		
	}
	
	/// <summary>
	/// Update The User Virtual Currency
	/// </summary>
	/// <param name="_DeviceUniqueIdentifier">The Unique Device Identifier</param>
	/// <param name="_CurrencyAmount">The Amount Of Virtual Currency</param>
	/// <param name="_Action">Should The Amount Be Added Or Distracted</param>
	public void UpdateUserCurrency(string _DeviceUniqueIdentifier , int _CurrencyAmount , CurrencyAction _Action)
	{
		StartCoroutine( UpdateUserCurrencyIEnumerator( _DeviceUniqueIdentifier , _CurrencyAmount , _Action ) );
	}
			
	IEnumerator UpdateUserCurrencyIEnumerator(string _DeviceUniqueIdentifier , int _CurrencyAmount , CurrencyAction _Action)
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"UpdateUserCurrency");
		_formDictionary.Add("DeviceUniqueIdentifier" , _DeviceUniqueIdentifier);
		// The amount goes as decimal text, for example 50 becomes "50", paired with "+" or "-"
		// below.
		_formDictionary.Add("VirtualCurrency" , _CurrencyAmount.ToString());
		
		// For an enum value other than the two named ones, no "Action" key is added.
		if(_Action == CurrencyAction.Addition)
		{
			_formDictionary.Add("Action" , "+" );
		}
		else if(_Action == CurrencyAction.Subtraction)
		{
			_formDictionary.Add("Action" , "-" );
		}
		
		
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		Debug.Log(_dict);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		 Debug.Log(w.text);
		
		 
	    // The "as" cast yields null when the reply is not a JSON object, and then the event is
	    // skipped. It is also skipped when nobody subscribes.
	    Dictionary<string , object> _dict2 =  MiniJSON.Json.Deserialize(w.text) as Dictionary<string, object>;
        if(UpdateVirtualCurrency != null && _dict2 != null)
		{
            Debug.Log("CurrentVirtualCurrency" +  (string)_dict2["CurrentVirtualCurrency"]);
			// The reply must hold "CurrentVirtualCurrency" as a JSON string. The cast to string
			// and the key lookup both require it.
			UpdateVirtualCurrency((string)_dict2["CurrentVirtualCurrency"]);
		}
	}
	
	/// <summary>
	/// Update The User Real Currency
	/// </summary>
	/// <param name="_DeviceUniqueIdentifier">The Unique Device Identifier</param>
	/// <param name="_CurrencyAmount">The Amount Of Real Currency</param>
	/// <param name="_Action">Should The Amount Be Added Or Distracted</param>
	/// <param name="_GameName">The Game Name</param>
	/// <param name="_GameInstanceId">The Game Id</param>
	/// <param name="_LoserId">The Loser Id</param>
	public void UpdateUserRealCurrency(string _DeviceUniqueIdentifier , int _CurrencyAmount , CurrencyAction _Action ,string _GameName ="" , string _GameInstanceId="" , string _LoserId="" )
	{
		// The game fields default to empty strings, so plain top-ups or deductions need only the
		// first three arguments.
		StartCoroutine( UpdateUserRealCurrencyIEnumerator( _DeviceUniqueIdentifier , _CurrencyAmount , _Action ,_GameName , _GameInstanceId ,_LoserId) );
	}
			
	IEnumerator UpdateUserRealCurrencyIEnumerator(string _DeviceUniqueIdentifier , int _CurrencyAmount , CurrencyAction _Action ,string _GameName  , string _GameInstanceId, string _LoserId)
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"UpdateUserRealCurrency");
		_formDictionary.Add("DeviceUniqueIdentifier" , _DeviceUniqueIdentifier);
		_formDictionary.Add("RealCurrency" , _CurrencyAmount.ToString());
		
		if(_Action == CurrencyAction.Addition)
		{
			_formDictionary.Add("Action" , "+" );
		}
		else if(_Action == CurrencyAction.Subtraction)
		{
			_formDictionary.Add("Action" , "-" );
		}
		// Calling ToString on these strings needs non-null arguments. A null here throws before
		// the request is sent, while the empty defaults send empty strings.
		_formDictionary.Add("GameName" , _GameName.ToString());
		_formDictionary.Add("GameInstanceId" , _GameInstanceId.ToString());
		_formDictionary.Add("LoserId" , _LoserId.ToString());
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		Debug.Log(_dict);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		Debug.Log(w.text);

		Dictionary<string , object> _dict2 =  MiniJSON.Json.Deserialize(w.text) as Dictionary<string, object>;
        if(UpdateRealCurrency != null && _dict2 != null)
		{
			// Requires "CurrentRealCurrency" to be present as a JSON string in the reply.
			UpdateRealCurrency((string)_dict2["CurrentRealCurrency"]);
		}
		
	}
	
	/// <summary>
	/// Logs In With Email And Password
	/// </summary>
	/// <param name="_DeviceUniqueIdentifier">The Unique Device Itentifier</param>
	/// <param name="_Email">The Email Address</param>
	/// <param name="_Password">The Password</param>
	public void LoginEmail(string _DeviceUniqueIdentifier ,string _Email , string _Password )
	{
		StartCoroutine( LoginEmailIEnumerator( _DeviceUniqueIdentifier , _Email , _Password ) );
	}
	
	IEnumerator LoginEmailIEnumerator(string _DeviceUniqueIdentifier , string _Email , string _Password )
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"LoginEmail");
		_formDictionary.Add("DeviceUniqueIdentifier" , _DeviceUniqueIdentifier);
		_formDictionary.Add("Email" , _Email);
		_formDictionary.Add("Password" , _Password);
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		// The request itself is not logged here, only the reply.
		Debug.Log(w.text);
		
		Dictionary<string , object> _dict2 =  MiniJSON.Json.Deserialize(w.text) as Dictionary<string, object>;
        if(OnEmailLoginResponse != null && _dict2 != null)
		{
			// All three values must be JSON strings under "LoginEmail", "RealCurrency" and
			// "Error", because each is cast with (string).
			OnEmailLoginResponse((string)_dict2["LoginEmail"] , (string)_dict2["RealCurrency"] , (string)_dict2["Error"]);
		}
		
		
		// Logging reads the same keys, so it also relies on "LoginEmail" and "Error" being
		// present.
		if(_dict2 != null)
			Debug.Log("LoginEmailIEnumerator :" + (string)_dict2["LoginEmail"] + " " + (string)_dict2["Error"]);
	}
	
	
	/// <summary>
	/// Checks If User Have Enough Virtual Currency
	/// </summary>
	/// <param name="_DeviceUniqueIdentifier">The Unique Device Identifier</param>
	/// <param name="_CurrencyAmount">The Amount Of Currency To Check If User Has</param>
	public void CheckIfHaveCurrrency(string _DeviceUniqueIdentifier , int _CurrencyAmount)
	{
		StartCoroutine( CheckIfHaveCurrrencyIEnumerator( _DeviceUniqueIdentifier , _CurrencyAmount ) );
	}
	
	IEnumerator CheckIfHaveCurrrencyIEnumerator(string _DeviceUniqueIdentifier , int _CurrencyAmount)
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"CheckIfHaveCurrrency");
		_formDictionary.Add("DeviceUniqueIdentifier" , _DeviceUniqueIdentifier);
		// Sent under the "VirtualCurrency" key as decimal text.
		_formDictionary.Add("VirtualCurrency" , _CurrencyAmount.ToString());
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		Debug.Log(_dict);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		// The result is only logged. No event reports whether the user can afford the amount.
		Debug.Log(w.text);
	}
	
    /// <summary>
    /// Get The Amount Of Virtual Currency
    /// </summary>
    /// <param name="_DeviceUniqueIdentifier">The Unique Device Identifier</param>
	public void ReturnCurrencyAmount(string _DeviceUniqueIdentifier)
	{
		StartCoroutine( ReturnCurrencyAmountIEnumerator( _DeviceUniqueIdentifier) );
	}
	
	IEnumerator ReturnCurrencyAmountIEnumerator(string _DeviceUniqueIdentifier)
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"ReturnCurrencyAmount");
		_formDictionary.Add("DeviceUniqueIdentifier" , _DeviceUniqueIdentifier);
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		Debug.Log(_dict);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		Debug.Log(w.text);
		
		Dictionary<string , object> _dict2 =  MiniJSON.Json.Deserialize(w.text) as Dictionary<string, object>;
        if(CurrentBalance != null && _dict2 != null)
		{
            // Both balances must be JSON strings in the reply, under "CurrentVirtualCurrency" and
            // "CurrentRealCurrency".
            CurrentBalance((string)_dict2["CurrentVirtualCurrency"] , (string)_dict2["CurrentRealCurrency"]);
		}
		
		if(_dict2 != null)
			Debug.Log("ReturnCurrencyAmount :" + (string)_dict2["CurrentVirtualCurrency"] + " " + (string)_dict2["CurrentRealCurrency"]);
	}
	
	
	public void CheckIfExist(string Email)
	{
		StartCoroutine(CheckIfExistIEnumerator(Email));
	}
	/// <summary>
	/// Public, so another coroutine can yield on this enumerator directly to wait for the check to
	/// finish before continuing.
	/// </summary>
	public IEnumerator CheckIfExistIEnumerator(string Email)
	{
		//message to server
        Dictionary<string, string> _formDictionary = new Dictionary<string, string>();
        _formDictionary.Add("Service", "CheckIfExist");
        _formDictionary.Add("Email", Email);
        string _dict = MiniJSON.Json.Serialize(_formDictionary);
        WWWForm form = new WWWForm();
        form.AddField("JSON", _dict);
        WWW respondFromServer = new WWW(address, form);

        //wait for responde from server
        yield return respondFromServer;

        //return the respond
        if (isExistInDB != null)
        {
            // The reply is logged only when a subscriber exists.
            Debug.Log("CheckIfExist respondFromServer " + respondFromServer.text.ToString());
            // This is an exact, case-sensitive comparison of the whole body. "true", "True"
            // followed by a newline, or an empty body after a transport error all count as false.
            if (respondFromServer.text.ToString().Equals("True"))
            {
				isExistInDB(true , "IsExist");
            }
            else
            {
				isExistInDB(false, "IsExist");
            }
        }
	}

    public void RegisterUser(string EmailAddress, string Password , string FacebookEmail , string FacebookId)
    {
        StartCoroutine(RegisterUserEnumerator(EmailAddress, Password, FacebookEmail, FacebookId));
    }

    /// <summary>
    /// Public like CheckIfExistIEnumerator, so callers can yield on it to wait for registration.
    /// </summary>
    public IEnumerator RegisterUserEnumerator(string Email, string Password, string FacebookEmail, string FacebookId)
    {
        //message to server
        Dictionary<string, string> _formDictionary = new Dictionary<string, string>();
        _formDictionary.Add("Service", "RegisterNewUser");
        _formDictionary.Add("Email", Email);
        _formDictionary.Add("Password", Password);
        _formDictionary.Add("FacebookEmail", FacebookEmail);
        _formDictionary.Add("FacebookId", FacebookId);
        string _dict = MiniJSON.Json.Serialize(_formDictionary);
        WWWForm form = new WWWForm();
        form.AddField("JSON", _dict);
        WWW respondFromServer = new WWW(address, form);

        //wait for responde from server
        yield return respondFromServer;

        //return the respond
        if (isRegistered != null)
        {
            Debug.Log("RegisterUser respondFromServer " + respondFromServer.text.ToString());
            // Same exact "True" rule as CheckIfExist: any other body, including an error page,
            // reports false.
            if (respondFromServer.text.ToString().Equals("True"))
            {
                isRegistered(true, "registered");
            }
            else
            {
                isRegistered(false, "registered");
            }
        }
    }
	
	/// <summary>
	/// Delete The User From DataBase
	/// </summary>
	/// <param name="_Email">The User Email</param>
    public void DeleteUser(string _Email)
    {
        StartCoroutine(DeleteUserIEnumerator(_Email));
    }
    IEnumerator DeleteUserIEnumerator(string _Email)
    {
        Dictionary<string, string> _formDictionary = new Dictionary<string, string>();
        _formDictionary.Add("Service", "DeleteUser");
        _formDictionary.Add("Email", _Email);
        string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
        WWWForm form = new WWWForm();
        form.AddField("JSON", _dict);
		
        // Uses the constant directly. It holds the same value the address field was initialized
        // from.
        WWW w = new WWW(Constants.addressToDB, form);
        yield return w;
		
        // The outcome is only logged. No event signals deletion.
        Debug.Log(w.text);
		
    }
	
	/// <summary>
	/// Makes The User Credit Card Payment
	/// </summary>
	/// <param name="realMoney_NewUser">Dictionary< string,string> containg the Payment values</param>
    public void confirmPayment(Dictionary<string, string> realMoney_NewUser)
    {
        StartCoroutine(confirmPaymentEnumerator(realMoney_NewUser));
    }
    //payment
    public IEnumerator confirmPaymentEnumerator(Dictionary<string, string> realMoney_NewUser)
    {
        // Modifies the caller's dictionary in place and forces "Service" to "Payment". The caller
        // must also supply "Amount" and "Email", which are read after a successful reply.
        if (realMoney_NewUser.ContainsKey("Service"))
        {
            realMoney_NewUser["Service"] = "Payment";
        }
        else
        {
            realMoney_NewUser.Add("Service", "Payment");
        }
        string _dict = MiniJSON.Json.Serialize(realMoney_NewUser);
        WWWForm form = new WWWForm();
        form.AddField("JSON", _dict);
        WWW hanlder = new WWW(Constants.addressToDB, form);
        yield return hanlder;
        Debug.Log(hanlder.text);
        // Only an exact "True" body triggers the balance update. Any other reply just ends the
        // coroutine after logging.
        if (hanlder.text.ToString().Equals("True"))
        {        
			// decimal.Parse uses the current culture, and the int cast truncates toward zero. For
			// example, "12.75" becomes 12.75 and then 12.
			decimal test = decimal.Parse( realMoney_NewUser["Amount"] );
			int test2 = (int)test;
            // The email is passed in the device-identifier position, so the server receives it
            // under "DeviceUniqueIdentifier". The update runs as a separate coroutine that raises
            // UpdateRealCurrency later.
            UpdateUserRealCurrency(realMoney_NewUser["Email"], test2, CurrencyAction.Addition);
        }
    }
	
	/// <summary>
	/// Depose Money From Credit Card Into The Account
	/// </summary>
	/// <param name="_DeviceUniqueIdentifier">The Device Unique Identifier</param>
	/// <param name="_Index">The Credit Card Index</param>
	/// <param name="_CCNumber">The Credit Card Number</param>
	/// <param name="_DeposeAmount">The Amount To Depose Into The Account</param>
	public void DeposeMoney(string _DeviceUniqueIdentifier , string _Index , string _CCNumber , string _DeposeAmount)
	{
		StartCoroutine( DeposeMoneyIEnumerator( _DeviceUniqueIdentifier ,_Index,_CCNumber,_DeposeAmount) );
	}
	
	IEnumerator DeposeMoneyIEnumerator(string _DeviceUniqueIdentifier , string _Index , string _CCNumber , string _DeposeAmount)
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		// The service is named "DepositMoney", and the reply is checked under the same key below.
		_formDictionary.Add("Service" ,"DepositMoney");
		_formDictionary.Add("DeviceUniqueIdentifier" , _DeviceUniqueIdentifier);
		_formDictionary.Add("Index" , _Index);
		_formDictionary.Add("CCNumber" , _CCNumber);
		_formDictionary.Add("DeposeAmount" , _DeposeAmount);
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		Debug.Log(w.text);
		
		Dictionary<string , object> _dic2 =  MiniJSON.Json.Deserialize(w.text) as Dictionary<string, object>;
        // Without a subscriber, the parsed reply is not examined at all.
        if(OnDeposeMoney != null)
		{
            
			// Comparing ToString() accepts both a JSON true, which MiniJSON gives as bool and
			// which prints "True", and the string "True". The null test short-circuits first.
			if(_dic2 != null && _dic2["DepositMoney"].ToString() == "True")
			{
                Debug.Log("DepositMoney True");
				OnDeposeMoney(true);
			}
			else
			{
                Debug.Log("DepositMoney False");
				OnDeposeMoney(false);
			}
			
		}
	}
	
	/// <summary>
	/// Register As A Real Currency User
	/// </summary>
	/// <param name="_Email">The Email Address</param>
	/// <param name="_Password">The Password</param>
	/// <param name="_CurrencyAmount">The Amount Of Real Currency</param>
	public void RegisterRealCurrencyUser(string _Email , string _Password , string _CurrencyAmount)
	{
		StartCoroutine( RegisterRealCurrencyUserEnumerator( _Email , _Password , _CurrencyAmount ) );
	}
	
	IEnumerator RegisterRealCurrencyUserEnumerator(string _Email , string _Password , string _CurrencyAmount)
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"RegisterRealCurrencyUser");
		_formDictionary.Add("Email" , _Email);
		_formDictionary.Add("Password" , _Password);
		// The amount is forwarded as the caller's string, unparsed.
		_formDictionary.Add("CurrencyAmount" , _CurrencyAmount);
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		Debug.Log(w.text);
		
		Dictionary<string , object> _dict2 =  MiniJSON.Json.Deserialize(w.text) as Dictionary<string, object>;
		// Logging requires both "RegisterRealCurrencyUser" and "Error" in any parsed reply.
		if(_dict2 != null)
			Debug.Log(_dict2["RegisterRealCurrencyUser"].ToString() + " " + _dict2["Error"].ToString());
        if(OnRegisterRealCurrencyUser != null)
		{
			if(_dict2 != null && _dict2["RegisterRealCurrencyUser"].ToString() == "True")
			{
				// Even on success, the server's "Error" text is forwarded as the info string.
				OnRegisterRealCurrencyUser(true , _dict2["Error"].ToString());
			}
			else
			{
				// When the reply was not a JSON object, w.error is passed instead. It is null if
				// the transport itself succeeded.
				OnRegisterRealCurrencyUser(false , _dict2 == null ? w.error : _dict2["Error"].ToString());
			}
		}
	}
	
	/// <summary>
	/// Deletes The Mail
	/// </summary>
	/// <param name="_FacebookId">The Facebook Id</param>
	/// <param name="_MailId">The Mail Id</param>
	/// <param name="_GameId">The Game Id</param>
	public void DeleteMail(string _FacebookId , string _MailId , string _GameId)
	{
		StartCoroutine( DeleteMailEnumerator( _FacebookId , _MailId , _GameId ) );
	}
	
	IEnumerator DeleteMailEnumerator(string _FacebookId , string _MailId , string _GameId)
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"DeleteMail");
		// The _FacebookId argument is sent under the "DeviceUniqueIdentifier" key.
		_formDictionary.Add("DeviceUniqueIdentifier" , _FacebookId);
		_formDictionary.Add("Id" , _MailId);
		_formDictionary.Add("GameId" , _GameId);
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		Debug.Log(w.text);
		
		// Fires after the request completes whatever the server replied, so subscribers cannot
		// tell success from failure.
		if(OnDeleteMail != null)
		{
			OnDeleteMail();
		}
	}
	
	/// <summary>
	/// Pushes Mail
	/// </summary>
	/// <param name="_InviterId">The Inviter Id</param>
	/// <param name="_InvitedId">The Invited Id</param>
	/// <param name="_BetAmount">The Bet Amount</param>
	/// <param name="_GameId">The Game Id</param>
	/// <param name="_State">The Mail State</param>
	public void PushMail(string _InviterId , string _InvitedId , string _BetAmount , string _GameId , string _State )
	{
		StartCoroutine( PushMailIEnumerator( _InviterId , _InvitedId , _BetAmount , _GameId , _State) );
	}
		
	/// <summary>
	/// Fire-and-forget: the reply is only logged, and no event fires.
	/// </summary>
	IEnumerator PushMailIEnumerator(string _InviterId , string _InvitedId , string _BetAmount , string _GameId , string _State )
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"PushMail");
		_formDictionary.Add("InviterId" , _InviterId);
		_formDictionary.Add("InvitedId" , _InvitedId);
		_formDictionary.Add("BetAmount" , _BetAmount);
		_formDictionary.Add("GameId" , _GameId);
		_formDictionary.Add("State" , _State);
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		Debug.Log(w.text);
	}
	
	/// <summary>
	/// Pull Mail
	/// </summary>
	/// <param name="_DeviceUniqueIdentifier">The Device Unique Identifier</param>
	/// <param name="_GameId">The Game Id</param>
	/// <param name="_State">The State Of The Mail</param>
	public void PullMail(string _DeviceUniqueIdentifier ,string _GameId , string _State)
	{
		StartCoroutine( PullMailEnumerator( _DeviceUniqueIdentifier , _GameId , _State ) );
	}
	
	IEnumerator PullMailEnumerator(string _DeviceUniqueIdentifier , string _GameId , string _State)
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"PullMail");
		_formDictionary.Add("DeviceUniqueIdentifier" , _DeviceUniqueIdentifier);
		_formDictionary.Add("GameId" , _GameId);
		_formDictionary.Add("State" , _State);
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		Debug.Log(w.text);
		
		Dictionary<string , object> _retDict =  MiniJSON.Json.Deserialize(w.text) as Dictionary<string, object>;
		
		// An unparsed reply counts as zero rows. ToString lets "AmountOfRows" arrive as a number
		// or a string; for example, 2 or "2" both give 2.
		int _amount = _retDict == null ? 0 : int.Parse(_retDict["AmountOfRows"].ToString());
		
		List<PulledMail> _pulledMail = new List<PulledMail>();
		
		if(_amount > 0)
		{
			// Rows are looked up under the keys "0" through "AmountOfRows - 1", so for two rows
			// the keys "0" and "1" are read.
			for(int i =0 ; i < _amount ; ++i)
			{
				
				// Each row is itself a JSON string nested inside the reply, so it is deserialized
				// a second time into its own dictionary.
				Dictionary<string , object> _retRow =  MiniJSON.Json.Deserialize(_retDict[i.ToString()].ToString()) as Dictionary<string, object>;
				
				if(_retRow["InviterId"].ToString() == "True" )
				{
					// float.Parse uses the current culture for "BetAmount". Id, InviteDate and
					// State are copied as text.
					_pulledMail.Add( new PulledMail(_retRow["Id"].ToString() , _retRow["InviterId"].ToString() , float.Parse( _retRow["BetAmount"] .ToString()) , _retRow["InviteDate"].ToString() , true ,_retRow["State"].ToString()));
					
				}
				else
				{
					_pulledMail.Add( new PulledMail(_retRow["Id"].ToString() , _retRow["InviterId"].ToString() , float.Parse( _retRow["BetAmount"] .ToString()) , _retRow["InviteDate"].ToString() , false ,_retRow["State"].ToString()));
				}
			}
		}
		
		
		// Builds one debug line per mail, with fields separated by spaces, purely for logging.
		string _t = "";
		foreach(PulledMail pm in _pulledMail)
		{
			_t += pm.id + " " + pm.inviterId + " " + pm.betAmount + " " + pm.inviteDate + " " + pm.moneyState + System.Environment.NewLine;
		}
		
		Debug.Log(_t);
		
		if(OnMailPulled != null)
		{
			// Fires with an empty list when there are no rows or the reply could not be parsed.
			OnMailPulled(_pulledMail);
		}
	}
	
	/// <summary>
	/// Insert A Credit Card Into The DataBase
	/// </summary>
	/// <param name="_Email">The Users Email Address</param>
	/// <param name="_FullName">The Users Full Name</param>
	/// <param name="_CreditNumber">The Credit Card Number</param>
	/// <param name="_CreditCVC">The Credit Card CVC</param>
	/// <param name="_ExpirationDate">The Credit Card Expiration Date</param>
	/// <param name="_Type">The Credit Card Type</param>
	public void InsertCreditCard(string _Email,string _FullName,string _CreditNumber,string _CreditCVC,string _ExpirationDate,string _Type)
	{
		StartCoroutine( InsertCreditCardEnumerator( _Email,_FullName,_CreditNumber,_CreditCVC,_ExpirationDate,_Type ) );
	}
	
	IEnumerator InsertCreditCardEnumerator(string _Email , string _FullName , string _CreditNumber , string _CreditCVC , string _ExpirationDate , string _Type)
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"InsertCreditCard");
		_formDictionary.Add("CreditNumber" , _CreditNumber);
		_formDictionary.Add("FullName" , _FullName);
		_formDictionary.Add("Email" , _Email);
		_formDictionary.Add("CreditCVC" , _CreditCVC);
		_formDictionary.Add("ExpirationDate" , _ExpirationDate);
		_formDictionary.Add("Type" , _Type);
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		Debug.Log(w.text);
		
		Dictionary<string , object> _dic2 =  MiniJSON.Json.Deserialize(w.text) as Dictionary<string, object>;
        if(OnCreditCardInsert != null)
		{
			
			// As with DepositMoney, either a JSON true or the string "True" under
			// "InsertCreditCard" counts as success.
			if(_dic2 != null && _dic2["InsertCreditCard"].ToString() == "True")
			{
				Debug.Log("InsertCreditCard True");
				OnCreditCardInsert(true);
			}
			else
			{
				Debug.Log("InsertCreditCard False");
				OnCreditCardInsert(false);
			}
			
		}
	}
	
	/// <summary>
	/// Gets The User Credit Cards
	/// </summary>
	/// <param name="_Email">The Email Address</param>
	public void GetCreditCards(string _Email)
	{
		StartCoroutine( GetCreditCardsEnumerator( _Email ) );
	}
	
	IEnumerator GetCreditCardsEnumerator(string _Email)
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		_formDictionary.Add("Service" ,"GetCreditCards");
		_formDictionary.Add("Email" , _Email);
		
		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		
		Debug.Log(w.text);
		
		Dictionary<string , object> _dict2 =  MiniJSON.Json.Deserialize(w.text) as Dictionary<string, object>;
        if(OnGetCreditCards != null)
		{
			if(_dict2 != null && _dict2["GetCreditCards"].ToString() == "True")
			{
                
				// The card data is a JSON string nested inside the reply and is parsed again
				// below.
				string _s = _dict2["CreditCardsDictionary"].ToString();
					
				// If the nested text is not a JSON object, _dict3 is null but the event still
				// reports true.
				Dictionary<string , object> _dict3 =  MiniJSON.Json.Deserialize(_s) as Dictionary<string, object>;
				
				OnGetCreditCards(true , _dict3 );
				
			}
			else
			{
				// Failure, an unparsed reply or a flag other than "True" all deliver null instead
				// of a dictionary.
				OnGetCreditCards(false , null);
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Gets The Current Game Id
	/// </summary>
	public void GetGameId()
	{
		StartCoroutine(GetGameIdIEnumerator());
	}
	
	IEnumerator GetGameIdIEnumerator()
	{
		Dictionary<string ,string> _formDictionary = new Dictionary<string, string>();
		// The request carries only the service name.
		_formDictionary.Add("Service" ,"GetGameId");

		string _dict = MiniJSON.Json.Serialize(_formDictionary);
		
		Debug.Log(_dict);
		
		WWWForm form = new WWWForm();
		form.AddField("JSON" , _dict);
		
		WWW w = new WWW(address , form);
		
		yield return w;
		if(OnCurrentGameInstanceId != null)
		{
			// The raw text is passed without checking w.error or parsing it, before the reply is
			// logged.
			OnCurrentGameInstanceId(w.text);
		}
		
		Debug.Log(w.text);

        
	}
	
}
