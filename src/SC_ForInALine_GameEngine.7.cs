/*
 * Handles social login and the friends screens. A profile callback fills userInfo and starts a
 * user lookup. GetUser then either polls until the profile and picture flags are both set and
 * signs up with the database kit, or deletes and re-creates the App42 user. Friend-list callbacks
 * turn Graph result dictionaries into sorted FacebookFriendInfo lists and add one scroll-list row
 * per frame. Each row's GameObject name is its list index, and the tap delegates parse it into
 * ChoosenFriend. The button handlers then use ChoosenFriend to index FBInstalledFriends,
 * FBRequestsToPlay or _pulledMail, which must stay in step with the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using com.shephertz.app42.paas.sdk.csharp.user;

public partial class SC_ForInALine_GameEngine : MonoBehaviour {

    #region FacebookProfileMethods
    /// <summary>
    /// Receives the result of the user lookup started from OnMeGraphCallBack. A User object starts
    /// the readiness poll. Any other object deletes the user by name and creates it again with new
    /// credentials.
    /// </summary>
    public void GetUser(object respond)
    {
        // Both branches read UserName, so it is set from the profile id before branching.
        getConstant().UserName = userInfo.facebookId;
        Debug.Log("facebookId : " + userInfo.facebookId + " getConstant().UserName = " + userInfo.facebookId);

        // Only a User instance counts as found. Null or any other type takes the re-create path.
        if (respond is User)
        {
            StartCoroutine(CheckIfDownloadIsOver());
            
        }
        else
        {
            // Deletion comes before InitUser because InitUser reuses the same UserName.
            sc_App42Kit.DeleteUser(getConstant().UserName);
            Debug.Log("Couldnt get user");

            // A new GUID string is made on every pass through this branch, so each re-created user
            // gets a different password. The email is built from the profile id.
            getConstant().UserPWD = Guid.NewGuid().ToString();
            getConstant().UserEmail = userInfo.facebookId + "@app42.com";
            sc_App42Kit.InitUser(getConstant().UserName, getConstant().UserPWD, getConstant().UserEmail);

        }
    }

    /// <summary>
    /// Dealing with the result of invite friends to install your application
    /// </summary>
    public void OnFriendsInviteCallBack(bool _HaveError, string _Result)
    {
        // The invite result is only logged. No state changes.
        Debug.Log("_HaveError: " + _HaveError + ", _Result: " + _Result);
    }


    /// <summary>
    /// Dealing with the Me Graph result
    /// </summary>
    public void OnMeGraphCallBack(Dictionary<string, object> _Result)
    {
        // Logs every returned field before the fixed keys are read.
        foreach (string key in _Result.Keys)
        {
            Debug.Log(key + " " + _Result[key]);
        }      
        // Construct the user informations to signup
        userInfo.email = (string)_Result["email"];
        // These direct casts throw KeyNotFoundException if a key is absent, or
        // InvalidCastException if a value is not a string. In either case the flag below is never
        // set.
        userInfo.userName = (string)_Result["name"];
        userInfo.firstName = (string)_Result["first_name"];
        userInfo.lastName = (string)_Result["last_name"];
        userInfo.facebookId = (string)_Result["id"];
        // The token and password are cleared and are not taken from the profile result.
        userInfo.facebookAccessToken = string.Empty;
        userInfo.password = string.Empty;
        // This is one of the two flags CheckIfDownloadIsOver waits for. The other is set by
        // OnPictureProfileGraphCallBack.
        finishedMeGraph = true;

        // GetUser reads userInfo.facebookId, so the lookup is started only after userInfo has been
        // filled.
        sc_App42Kit.getUser(userInfo.facebookId);
    }


    /// <summary>
    /// Dealing with the result of the Picture Graph
    /// </summary>
    public void OnPictureProfileGraphCallBack(string _Url)
    {
        Debug.Log("_Url: " + _Url);
        // pictureUrl is later passed to SignUp and sent in the AcceptPlayInvitation chat message.
        userInfo.pictureUrl = _Url;
        // The flag is set when the URL arrives, before the download finishes. The signup poll
        // therefore does not wait for the texture.
        finishedPictureGraph = true;
        StartCoroutine(DownloadPicture(_Url));

    }

    /// <summary>
    /// Serves both the player's own picture and an opponent's. The branch is chosen by
    /// GotURLFromOpoonent and PlayingWithBot as they stand when the download ends, not when it
    /// starts.
    /// </summary>
    public IEnumerator DownloadPicture(string _Url)
    {
        // guestTexture stands in as the opponent picture while the download runs.
        OpponentPicture = guestTexture;
        Debug.Log(_Url);
        WWW w = new WWW(_Url);
        // Suspends the coroutine until the WWW request completes. w.texture is read only after
        // that.
        yield return w;

        Debug.Log(w.texture);

        // If either flag is true, the texture is the opponent's. Otherwise it becomes the player's
        // own profile picture.
        if(GotURLFromOpoonent ||getConstant().PlayingWithBot)
        {
            Debug.Log("im here user sent his fb pic");
            OpponentPicture = w.texture;
            Debug.Log("OpponentPicture: " + (OpponentPicture == null));
            // The flag is reset so that a later download defaults to the own-profile branch unless
            // PlayingWithBot is set.
            GotURLFromOpoonent = false;

            // An incoming game request is shown only once the opponent picture is ready, so the
            // dialog shows the downloaded texture.
            if (RequestForGame == true)
            {
                CurrentStateMachine = stateMachine.GameRequest;
                sc_GuiManager.unityObjects["Tab_Gui_GameRequest_UserName"].GetComponent<SpriteText>().Text = getConstant().Opponent;
                sc_GuiManager.unityObjects["Tab_Gui_GameRequest_Amount"].GetComponent<SpriteText>().Text = "Bet: " + getConstant().CurrentRoomBet + "$";
                sc_GuiManager.unityObjects["Tab_Gui_GameRequest_Picture"].gameObject.renderer.material.mainTexture = OpponentPicture as Texture;
               
                //show titles and buttons
                sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(true);
                sc_GuiManager.unityObjects["Tab_Buttons_GameRequest"].SetActive(true);
                sc_GuiManager.unityObjects["Tab_Gui_GameRequest"].SetActive(true);
                // Clearing the flag makes a later picture download not reopen the same request
                // dialog.
                RequestForGame = false;
            }
        }
        else
        {
            profilePicture = w.texture;

            // Clear comes first because Dictionary.Add throws ArgumentException on a key that
            // already exists. A second download would otherwise fail here.
            fabebookPicURL.Clear();

            fabebookPicURL.Add("app42User", userInfo.facebookId);
            fabebookPicURL.Add("UserName", userInfo.userName);
            fabebookPicURL.Add("UserProfilePic", _Url);

            // The same texture is applied to both the lobby and the money menu.
            sc_GuiManager.unityObjects["Gui_Lobby_Picture_Texture"].gameObject.renderer.material.mainTexture = profilePicture as Texture;
            sc_GuiManager.unityObjects["Gui_MoneyMenu_ProfileTexture"].gameObject.renderer.material.mainTexture = profilePicture as Texture;
        }
                  
        Debug.Log("Got Picture");
    }


    /// <summary>
    /// Check if all fb data (me && picture) downloaded
    /// </summary>
    public IEnumerator CheckIfDownloadIsOver()
    {
        // Checks once per second.
        yield return new WaitForSeconds(1);
        // Both flags are reset before SignUp, so a later login has to wait for both callbacks
        // again.
        if (finishedMeGraph && finishedPictureGraph)
        {
            Debug.Log("done downloading");
            finishedMeGraph = false;
            finishedPictureGraph = false;
            isInRegisterFacebookMode = true;
            // Passes the profile fields gathered in OnMeGraphCallBack and
            // OnPictureProfileGraphCallBack, plus the device token, to the database signup.
            sc_DataBaseKit.SignUp("Connect4Friends", userInfo.email, 100, SC_NotificationKit.GetDeviceToken(), userInfo.facebookId, userInfo.userName, userInfo.firstName, userInfo.lastName, userInfo.pictureUrl, 0);


        }
        else
        {
            Debug.Log("downloadingfinishedMeGraph " + finishedMeGraph + "finishedPictureGraph  " + finishedPictureGraph);
            // Retries by starting a fresh coroutine rather than looping. There is no limit, so
            // polling continues every second until both flags are true.
            StartCoroutine(CheckIfDownloadIsOver());
        }


    }


    /// <summary>
    /// This method used for requesting the list of friends who has installed your application on Facebook
    /// </summary>
    public void GetInstalledFriendsGraphCallBack(Dictionary<string, object> _Result)
    {      
        Debug.Log("OnInstalledFriendsGraphCallBack");
        // A missing data key throws KeyNotFoundException. A value of another type gives null, and
        // the foreach in GetInstalledFriends then throws NullReferenceException.
        List<object> dataList = _Result["data"] as List<object>;

        // Clear the previous included friends
        if (sl_FB_InstalledFriends.Count > 0)
        {
            // The two backing lists are cleared only when the scroll list already has rows.
            // Otherwise new entries are appended to whatever they hold.
            sl_FB_InstalledFriends.ClearList(true);
            FBInstalledFriends.Clear();
            FBInstalledFriends_fbID.Clear();
        }

        GetInstalledFriends(dataList);

    }

    /// <summary>
    /// Builds one FacebookFriendInfo per Graph entry and adds that same instance to two lists. One
    /// list is ordered by name for the rows, the other by FacebookID for binary search. Changes
    /// such as IsOnlineOnApp42 are visible through both lists.
    /// </summary>
    private void GetInstalledFriends(List<object> _dataList)
    {
        foreach (Dictionary<string, object> friendDict in _dataList)
        {
            // The picture URL sits at picture.data.url. Each cast is an as-cast, so a missing
            // nesting level surfaces as a NullReferenceException on the next index.
            Dictionary<string, object> picture = friendDict["picture"] as Dictionary<string, object>;
            Dictionary<string, object> data = picture["data"] as Dictionary<string, object>;

            // The installed field must be a boxed bool, or the unboxing cast throws
            // InvalidCastException.
            FacebookFriendInfo faceBookInfo = new FacebookFriendInfo((string)friendDict["id"], (string)friendDict["name"], (string)data["url"], (bool)friendDict["installed"]);

            FBInstalledFriends.Add(faceBookInfo);
            FBInstalledFriends_fbID.Add(faceBookInfo);
        }

        // Sort list in ascending order
        FBInstalledFriends.Sort(delegate(FacebookFriendInfo x, FacebookFriendInfo y)
        {
            // Nulls sort first, then names by string CompareTo. For example, the names null,
            // "Bob", "Ann" end up as null, "Ann", "Bob".
            if (x.UserName == null && y.UserName == null) return 0;
            else if (x.UserName == null) return -1;
            else if (y.UserName == null) return 1;
            else return x.UserName.CompareTo(y.UserName);
        });

        // Rows are built from the name-sorted list, so row i corresponds to FBInstalledFriends[i],
        // the index Bth_PlayDetails_Logic receives.
        StartCoroutine(GetInstalledFriendsGraphCallBackIEnumerator(FBInstalledFriends));
    }

    private IEnumerator GetInstalledFriendsGraphCallBackIEnumerator(List<FacebookFriendInfo> listOfInstalledFriends)
    {
        // The template is active only while rows are cloned, then deactivated again after the
        // loop.
        PlayPrefab.SetActive(true);
        for (int i = 0; i < listOfInstalledFriends.Count; i++)
        {
            IUIListObject obj = sl_FB_InstalledFriends.CreateItem(PlayPrefab);

            // The row name is its index. Tap delegates read it from the button's parent, so the
            // button must stay a direct child of the row.
            obj.gameObject.name = i.ToString();
            //add sprite controler buttons
            obj.gameObject.transform.FindChild("PlayerName").
                GetComponent<SpriteText>().Text = listOfInstalledFriends[i].UserName;
            (obj.gameObject.transform.FindChild("PlayButton").
            GetComponent<UIButton>()).AddInputDelegate(Bth_PlayDetails);

            // Yields once per row, so a long friend list is spread over several frames.
            yield return null;
        }
        PlayPrefab.SetActive(false);

        // This FacebookID sort runs only after every row is created.
        // FacebookFriendInfo.BinarySearchInList in GetPulledMailIEnumerator needs this order to
        // find inviters.
        FBInstalledFriends_fbID.Sort(delegate(FacebookFriendInfo x, FacebookFriendInfo y)
        {
            if (x.FacebookID == null && y.FacebookID == null) return 0;
            else if (x.FacebookID == null) return -1;
            else if (y.FacebookID == null) return 1;
            else return x.FacebookID.CompareTo(y.FacebookID);
        });

        Debug.Log("FBInstalledFriends List size: " + FBInstalledFriends.Count);
    }

    /// <summary>
    /// This method used for requesting the list of friends who has not installed your application on Facebook
    /// </summary>
    public void GetInvitableFriendsGraphCallBack(Dictionary<string, object> _Result)
    {
        Debug.Log("OnInvitableFriendsGraphCallBack");

        // Same data-key rules as the installed-friends callback: a missing key throws and a wrong
        // type gives null.
        List<object> dataList = _Result["data"] as List<object>;

        // Clear the previous included friends
        if (sl_FB_InvitableFriends.Count > 0)
        {
            // As with installed friends, FBInvitableFriends is cleared only when the scroll list
            // already has rows.
            sl_FB_InvitableFriends.ClearList(true);
            FBInvitableFriends.Clear();
        }

        GetInvitableFriends(dataList);
    }

    private void GetInvitableFriends(List<object> _dataList)
    {
        foreach (Dictionary<string, object> friendDict in _dataList)
        {
            Dictionary<string, object> picture = friendDict["picture"] as Dictionary<string, object>;
            Dictionary<string, object> data = picture["data"] as Dictionary<string, object>;

            // Every invitable friend is created with installed set to false, whatever the result
            // contains.
            FacebookFriendInfo faceBookInfo = new FacebookFriendInfo((string)friendDict["id"], (string)friendDict["name"], (string)data["url"], (bool)false);

            FBInvitableFriends.Add(faceBookInfo);
        }

        // Sort list in ascending order
        FBInvitableFriends.Sort(delegate(FacebookFriendInfo x, FacebookFriendInfo y)
        {
            // Nulls first, then by name. Row i in InvitableFriendsIEnumerator therefore matches
            // FBInvitableFriends[i], which Input_InviteFriends_Invite indexes.
            if (x.UserName == null && y.UserName == null) return 0;
            else if (x.UserName == null) return -1;
            else if (y.UserName == null) return 1;
            else return x.UserName.CompareTo(y.UserName);
        });

        Debug.Log("FBInvitableFriends List size: " + FBInvitableFriends.Count);

        // Turns the picture child back on. Btn_Buttons_Facebook_InviteList turns it off again.
        if (sc_GuiManager.unityObjects["FB_Invite"].gameObject.transform.FindChild("InviteablePlayerProfilePic").gameObject.activeSelf == false)
            sc_GuiManager.unityObjects["FB_Invite"].gameObject.transform.FindChild("InviteablePlayerProfilePic").gameObject.SetActive(true);

        StartCoroutine(InvitableFriendsIEnumerator(FBInvitableFriends));
    }

    private IEnumerator InvitableFriendsIEnumerator(List<FacebookFriendInfo> ListOfInvitablefriends)
    {
        // The invite-row template is active only during cloning.
        InvitePrefab.SetActive(true);
        for (int i = 0; i < ListOfInvitablefriends.Count; i++)
        {
            IUIListObject obj = sl_FB_InvitableFriends.CreateItem(InvitePrefab);

            // The row name holds the index into FBInvitableFriends that the invite tap delegate
            // parses.
            obj.gameObject.name = i.ToString();
            //add sprite controler buttons
            obj.gameObject.transform.FindChild("InvitablePlayerName").
            GetComponent<SpriteText>().Text = ListOfInvitablefriends[i].UserName;
            (obj.gameObject.transform.FindChild("InviteButton").
            GetComponent<UIButton>()).AddInputDelegate(Input_InviteFriends_Invite);

            // One row per frame.
            yield return null;
        }
        InvitePrefab.SetActive(false);
    }


    /// <summary>
    /// This part used for pulling the invitation letter has sent by the Player to you
    /// </summary>
    public void GetPulledMail(List<SC_DataBaseKit.PulledMail> _Result)
    {
      
        // Array.BinarySearch in GetPulledMailIEnumerator needs usersInLobby sorted, so it is
        // sorted with the default comparer first.
        if(usersInLobby.Length>0)
        {
            Array.Sort(usersInLobby);
        }

        // An empty result leaves the old rows and FBRequestsToPlay as they were.
        if (_Result.Count > 0)
        {
            sl_MessageCenter_List.ClearList(true);
            FBRequestsToPlay.Clear();

            // FBRequestsToPlay is cleared here, while _pulledMail is cleared inside the coroutine.
            // Both then grow in step.
            StartCoroutine(GetPulledMailIEnumerator(_Result));
        }
    }

    private IEnumerator GetPulledMailIEnumerator(List<SC_DataBaseKit.PulledMail> _Result)
    {
        Debug.Log("GetPulledMailIEnumerator");
        InvitationsPrefab.SetActive(true);

        // Emptied before the loop so _pulledMail is rebuilt in step with FBRequestsToPlay.
        _pulledMail.Clear();
        for (int i = 0; i < _Result.Count; i++)
        {
            // Search for the friend in the FBInstalledListList using BinarySearch method
            int _indexInInstalledList = FacebookFriendInfo.BinarySearchInList(FBInstalledFriends_fbID, _Result[i].inviterId);

            // A negative result means the inviter is not in the lobby list.
            int _indexOfUserInLobby = Array.BinarySearch(usersInLobby, _Result[i].inviterId);

            // If found list the invitations
            if (_indexInInstalledList >= 0)
            {
                // Add the friend to this list if not found in the list
                FacebookFriendInfo faceBookInfo = FBInstalledFriends_fbID[_indexInInstalledList];
                // Only mail from a known installed friend gets a row. Other mail is skipped, so
                // row indices differ from _Result indices. For example, from results A (not a
                // friend) and B (a friend), B becomes row "0" and _pulledMail[0] is B.
                FBRequestsToPlay.Add(faceBookInfo);
                // The row, the request and its mail share one index.
                _pulledMail.Add(_Result[i]);

                IUIListObject obj = sl_MessageCenter_List.CreateItem(InvitationsPrefab);

                // Count minus one is the index of the entry just added, the same index it has in
                // _pulledMail.
                obj.gameObject.name = (FBRequestsToPlay.Count - 1).ToString();
                //add sprite controler buttons
                obj.gameObject.transform.FindChild("PlayerReqName").
                    GetComponent<SpriteText>().Text = FBInstalledFriends_fbID[_indexInInstalledList].UserName;
                // Only the first space-separated token is displayed. A string without spaces is
                // shown whole.
                string[] date = _Result[i].inviteDate.Split(' ');
                obj.gameObject.transform.FindChild("InvitationDate").
                    GetComponent<SpriteText>().Text = date[0];
                (obj.gameObject.transform.FindChild("DeleteMail").
                GetComponent<UIButton>()).AddInputDelegate(Input_PlayRequests_DeleteMail);

                (obj.gameObject.transform.FindChild("PlayerStatus").
                GetComponent<PackedSprite>()).PlayAnim("Offline");

                // The bet shown here is the same _pulledMail amount later checked against total
                // money when accepting.
                obj.gameObject.transform.FindChild("InvitiationAmount").
                    GetComponent<SpriteText>().Text =
                    "Bet : " + _Result[i].betAmount.ToString() + "$";

                Debug.Log("_indexOfUserInLobby: " + _indexOfUserInLobby);
                (obj.gameObject.transform.FindChild("RecievedButton").
                GetComponent<UIButton>()).AddInputDelegate(Bth_InvitationDetails);

                // Marks the shared FacebookFriendInfo as online, so FBInstalledFriends sees it
                // too. Nothing here sets it back to false, so a friend once found in the lobby
                // stays marked online.
                if (_indexOfUserInLobby >= 0) {
                    faceBookInfo.IsOnlineOnApp42 = true;
                }
            }

            // One mail per frame.
            yield return null;
        }
        InvitationsPrefab.SetActive(false);
        // Both badges show only the number of matched invitations, not the total mail count.
        sc_GuiManager.unityObjects["Tab_Gui_Menu_Lobby_MessageBoxText"].GetComponent<SpriteText>().Text  = FBRequestsToPlay.Count.ToString();
        sc_GuiManager.unityObjects["Tab_Gui_Menu_JoinGame_MessageBoxText"].GetComponent<SpriteText>().Text = FBRequestsToPlay.Count.ToString();
    }


    /// <summary>
    /// Scroll list item delgates
    /// </summary>
    /// <param name="ptr"></param>
    public void Input_InviteFriends_Invite(ref POINTER_INFO ptr)
    {
        // Reacts only to taps. The parent's name is the row index, and int.Parse throws
        // FormatException if it is not numeric.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Input_InviteFriends_Invite(int.Parse(ptr.targetObj.gameObject.transform.parent.name));
        }
    }

    public void Bth_InvitationDetails(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The parsed index points into FBRequestsToPlay and _pulledMail.
            Bth_InvitationDetails_Logic(int.Parse(ptr.targetObj.gameObject.transform.parent.name));
        }
    }


    public void Bth_PlayDetails(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The parsed index points into FBInstalledFriends (name order).
            Bth_PlayDetails_Logic(int.Parse(ptr.targetObj.gameObject.transform.parent.name));
        }
    }


    /// <summary>
    /// Scroll list item delgates
    /// </summary>
    /// <param name="ptr"></param>
    public void Input_PlayRequests_DeleteMail(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The parsed index is a message-center row index and is stored in ChoosenFriend for
            // the confirmation dialog.
            DeleteInvitationConfirmation(int.Parse(ptr.targetObj.gameObject.transform.parent.name));
        }
    }


    /// <summary>
    /// Button delgates
    /// </summary>
    public void Input_FriendsLounge_PlayFriendsLogic()
    {
        Debug.Log("Input_FriendsLounge_PlayFriendsLogic");
        Debug.Log("_selectedItem " + ChoosenFriend); 
        // ChoosenFriend must already have been set by Bth_PlayDetails_Logic as an index into
        // FBInstalledFriends.
        Debug.Log("name " + FBInstalledFriends[ChoosenFriend].UserName);
        Debug.Log("userInfo.facebookId " + userInfo.facebookId +
        "FBInstalledFriends " + FBInstalledFriends[ChoosenFriend].FacebookID +
        "\n CurrentRoomBet " + getConstant().CurrentRoomBet.ToString() +
        "MoneyState.ToString() " + MoneyState.ToString());

        // Needs positive money and a positive bet. GetSliderOfPlayMode sets the bet to 1 only when
        // money is positive.
        if (getConstant().getTotalMoney > 0 && getConstant().CurrentRoomBet > 0)
        {
            // The success message is shown before PushMail is called, not in response to its
            // result.
            Constants.MessageCode err = Constants.MessageCode.SEND_MAIL_SUCCESS;
            ErrorMessage = err;
            StartCoroutine(ShowMsgBox(err));
            Debug.Log("error is : " + ErrorMessage + " Is Active : " + sc_GuiManager.unityObjects["ErrorMessageBox"].activeSelf);

            // Sends the mail with the player's id, the chosen friend's id, the bet and the money
            // state, all as strings.
            sc_DataBaseKit.PushMail(userInfo.facebookId, FBInstalledFriends[ChoosenFriend].FacebookID, getConstant().CurrentRoomBet.ToString(), "Connect4Friends", MoneyState.ToString());

            // Closes the play dialog opened by Bth_PlayDetails_Logic.
            Btn_Buttons_Facebook_Play_Cancel();
        }
        else
        {
            Constants.MessageCode err = Constants.MessageCode.NOT_ENOUGH_MONEY;
            ErrorMessage = err;
            StartCoroutine(ShowMsgBox(err));

        }


    }

    public void Btn_Buttons_Facebook_Recieved_SendInvitation()
    {
        Debug.Log("Input_PlayRequests_Play");
        // ChoosenFriend comes from Bth_InvitationDetails_Logic and indexes both _pulledMail and
        // FBRequestsToPlay. Money is tested before online status. With 5 money, a bet of 10 and an
        // offline opponent, only NOT_ENOUGH_MONEY is shown.
        if (getConstant().getTotalMoney >= (int)_pulledMail[ChoosenFriend].betAmount && FBRequestsToPlay[ChoosenFriend].IsOnlineOnApp42)
        {
            // Enters the waiting state and shows the back button and loading indicator before the
            // chat is sent.
            CurrentStateMachine = stateMachine.Waiting;
            //show Go Back,Loading & Title
            isWaiting = true;
            sc_GuiManager.unityObjects["Btn_Buttons_Waiting_BackLogic"].gameObject.SetActive(true);
            sc_GuiManager.unityObjects["Tex_Loading"].SetActive(true);
            sc_GuiManager.unityObjects["Tex_Gui_Title"].SetActive(true);

            string _UrlString;
            _UrlString = userInfo.pictureUrl;

            Dictionary<string, object> _msg = new Dictionary<string, object>();

            // Update names the message type the receiver acts on. The other fields carry this
            // player's identity, picture URL and the accepted bet.
            _msg.Add("Update", "AcceptPlayInvitation");
            _msg.Add("MoneyState", MoneyState.ToString());
            _msg.Add("senderFacebookId", getConstant().UserName);
            _msg.Add("senderName", userInfo.userName);
            _msg.Add("PictureURL", _UrlString);
            _msg.Add("BetAmount", _pulledMail[ChoosenFriend].betAmount.ToString());

            // Room bet, opponent id, name and picture are stored locally before the chat goes out.
            getConstant().CurrentRoomBet = (int)_pulledMail[ChoosenFriend].betAmount;
            getConstant().App42opponent = FBRequestsToPlay[ChoosenFriend].FacebookID;
            getConstant().Opponent = FBRequestsToPlay[ChoosenFriend].UserName;
            OpponentPicture = FBRequestsToPlay[ChoosenFriend].Picture;

            // Serialized with MiniJSON and kept in LastMessage as well as sent.
            LastMessage = Json.Serialize(_msg);

            sc_AppWarpKit.SendPrivateChat(getConstant().App42opponent, LastMessage);

            // Hides the invitation dialog. This also plays the click sound a second time.
            Btn_Buttons_Facebook_Recieved_Cancel();
        } else if (getConstant().getTotalMoney < (int)_pulledMail[ChoosenFriend].betAmount) {
            Constants.MessageCode err = Constants.MessageCode.NOT_ENOUGH_MONEY;
            ErrorMessage = err;
            StartCoroutine(ShowMsgBox(err));
        } else if (!FBRequestsToPlay[ChoosenFriend].IsOnlineOnApp42) {
            Constants.MessageCode err = Constants.MessageCode.OPPONENTS_NOT_ONLINE;
            ErrorMessage = err;
            StartCoroutine(ShowMsgBox(err));
        }
    }

    /// <summary>
    /// Not in guimananger because of item selction... 
    /// </summary>
    public void Input_InviteFriends_Invite(int _selectedItem)
    {
        PlaySound("Click");
        Debug.Log("Input_InviteFriends_Invite");

        // Negative indices are ignored. An index beyond FBInvitableFriends would throw
        // ArgumentOutOfRangeException.
        if (_selectedItem >= 0)
        {
            Debug.Log("FB Id to invite: " + FBInvitableFriends[_selectedItem].FacebookID);
            Debug.Log(FBInvitableFriends[_selectedItem].UserName);
            FacebookKit.InviteFriend(FBInvitableFriends[_selectedItem].FacebookID);
        }


    }


    public void Bth_InvitationDetails_Logic(int _selectedItem)
    {
        PlaySound("Click");
        // ChoosenFriend is shared. Here it indexes FBRequestsToPlay and _pulledMail, whereas
        // Bth_PlayDetails_Logic makes it index FBInstalledFriends.
        ChoosenFriend = _selectedItem;
        Debug.Log("Bth_InvitationDetails_Logic");

        // Activate what is appropiate
        sc_GuiManager.unityObjects["Lock_Collider"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Recieved"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_Facebook_Recieved"].SetActive(true);
        sc_GuiManager.unityObjects["InvitationToPlayDetails_Amount"].GetComponent<SpriteText>().Text = _pulledMail[_selectedItem].betAmount.ToString() + "$";
        // Shows the inviter's stored picture and the bet from the matching mail at the same index.
        sc_GuiManager.unityObjects["InvitationToPlayDetails_Picture"].gameObject.renderer.material.mainTexture = FBRequestsToPlay[_selectedItem].Picture as Texture;

    }

    public void Bth_PlayDetails_Logic(int _selectedItem)
    {
        PlaySound("Click");
        // The index into name-sorted FBInstalledFriends that Input_FriendsLounge_PlayFriendsLogic
        // later reads.
        ChoosenFriend = _selectedItem;
        Debug.Log("Bth_InvitationDetails_Logic");

        // Activate what is appropiate
        sc_GuiManager.unityObjects["Lock_Collider"].SetActive(true);
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_Facebook_Play"].SetActive(true);
        sc_GuiManager.unityObjects["PlayDetails_Picture"].gameObject.renderer.material.mainTexture = FBInstalledFriends[_selectedItem].Picture as Texture;

        // The slider setup is a coroutine because it waits for the knob child to appear.
        StartCoroutine(GetSliderOfPlayMode());
    }

    private IEnumerator GetSliderOfPlayMode()
    {
        // Polls every tenth of a second, with no limit, until the slider has created its knob
        // child.
        while (sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play_MoneySlider"].GetComponent<UISlider>().gameObject.transform.FindChild("Btn_Buttons_Facebook_Play_MoneySlider - Knob") == null)
        {
            Debug.Log("Not Found");
            yield return new WaitForSeconds(0.1f);
        }

        // Puts the knob back at the start of the slider each time the dialog opens.
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play_MoneySlider"].GetComponent<UISlider>().GetKnob().SetPosition(0.0f);

        //move the text as a child to the knob
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play_MoneySlider_Amount"].gameObject.transform.parent =
            sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play_MoneySlider"].GetComponent<UISlider>().gameObject.transform.FindChild("Btn_Buttons_Facebook_Play_MoneySlider - Knob");
        // After reparenting, localPosition is relative to the knob, so the amount label moves with
        // the knob.
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play_MoneySlider_Amount"].gameObject.transform.localPosition = new Vector3(-0.204f, 0.145f, -2.58f);

        //reset to string
        if (getConstant().getTotalMoney > 0)
        {
            // With money, the bet starts at 1 to match the label. Without money, the label reads
            // 0$ but CurrentRoomBet keeps its previous value.
            sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play_MoneySlider_Amount"].GetComponent<SpriteText>().Text = "1$";
            getConstant().CurrentRoomBet = 1;
        }
        else
        {
            sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play_MoneySlider_Amount"].GetComponent<SpriteText>().Text = "0$";
        }
    }

    /// <summary>
    /// Btn_Buttons_Facebook_Back
    /// </summary>
    public void Btn_Buttons_Facebook_Back()
    {
        PlaySound("Click");

        // Records the call. It is cleared only on the join-game path, so returning to the lobby
        // leaves it set.
        LastfunctionCall = "Btn_Buttons_Facebook_Back";

        // Resets the friends-window tab state before leaving.
        fbWinState = SC_GuiManager.FBWinState.Default;

        if (inJoinGameMenu)
        {
            // Returns to the join-game menu when the friends window was opened from it. Otherwise
            // it goes to the lobby.
            Btn_Buttons_Menu_Lobby_JoinGameLogic();
            LastfunctionCall = string.Empty;
        }
        else
        {
            //Lets go to Lobby
            GoToLobby();
        }
    }


    /// <summary>
    /// Button delgates
    /// </summary>
    public void Btn_Buttons_Facebook_Recieved_Cancel()
    {
        PlaySound("Click");

        // Show the logic states and remove the corresponding
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Recieved"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_Facebook_Recieved"].SetActive(false);
        // Removes the input-blocking collider that Bth_InvitationDetails_Logic enabled.
        sc_GuiManager.unityObjects["Lock_Collider"].SetActive(false);
    }

    public void Btn_Buttons_Facebook_Play_Cancel()
    {
        PlaySound("Click");

        // Show the logic states and remove the corresponding
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Play"].SetActive(false);
        sc_GuiManager.unityObjects["Tab_Gui_Facebook_Play"].SetActive(false);
        // Removes the collider that Bth_PlayDetails_Logic enabled.
        sc_GuiManager.unityObjects["Lock_Collider"].SetActive(false);
    }

    public void Btn_Buttons_Facebook_InviteList()
    {
        PlaySound("Click");
        // Each tab handler disables the collider of its own tab and enables the other two, so only
        // inactive tabs can be tapped.
        fbWinState = SC_GuiManager.FBWinState.Invite;

        // Disable a collider and enable the others
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Invit_Play_Recieved"].gameObject.transform.FindChild
            ("Btn_Buttons_Facebook_InviteList").
            GetComponent<BoxCollider>().enabled = false;
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Invit_Play_Recieved"].gameObject.transform.FindChild
            ("Btn_Buttons_Facebook_PlayList").
            GetComponent<BoxCollider>().enabled = true;
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Invit_Play_Recieved"].gameObject.transform.FindChild
            ("Btn_Buttons_Facebook_RecievedList").
            GetComponent<BoxCollider>().enabled = true;
        Debug.Log("InviteList");

        // The invite tab alone shows the search bar and resets its prompt text.
        sc_GuiManager.unityObjects["FB_List_Invite"].SetActive(true);
        sc_GuiManager.unityObjects["FB_FullName"].GetComponent<SpriteText>().Text = "Find friends...";
        sc_GuiManager.unityObjects["SearchBar"].SetActive(true);
        sc_GuiManager.unityObjects["FB_MatchedFriends_list"].SetActive(false);
        sc_GuiManager.unityObjects["FB_List_Play"].SetActive(false);
        sc_GuiManager.unityObjects["FB_List_Recieved"].SetActive(false);

        // Play Animation
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Invit_Play_Recieved"].GetComponent<PackedSprite>().PlayAnim("Invite");

        // Restore the picture here
        if (sc_GuiManager.unityObjects["FB_Invite"].gameObject.transform.FindChild("InviteablePlayerProfilePic").gameObject.activeSelf)
            sc_GuiManager.unityObjects["FB_Invite"].gameObject.transform.FindChild("InviteablePlayerProfilePic").gameObject.SetActive(false);

    }

    public void Btn_Buttons_Facebook_PlayList()
    {
        // Closing an open touch keyboard avoids leaving it over the play list.
        fbWinState = SC_GuiManager.FBWinState.Play;
        PlaySound("Click");
        // Check if keyboard is open
        if (isKeyBoardOpen)
            touchScreenKeyboard.active = false;
        // Disable a collider and enable the others
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Invit_Play_Recieved"].gameObject.transform.FindChild
            ("Btn_Buttons_Facebook_PlayList").
            GetComponent<BoxCollider>().enabled = false;
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Invit_Play_Recieved"].gameObject.transform.FindChild
            ("Btn_Buttons_Facebook_InviteList").
            GetComponent<BoxCollider>().enabled = true;
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Invit_Play_Recieved"].gameObject.transform.FindChild
            ("Btn_Buttons_Facebook_RecievedList").
            GetComponent<BoxCollider>().enabled = true;
        Debug.Log("PlayList");

        sc_GuiManager.unityObjects["FB_List_Play"].SetActive(true);
        sc_GuiManager.unityObjects["FB_List_Invite"].SetActive(false);
        sc_GuiManager.unityObjects["FB_List_Recieved"].SetActive(false);
        sc_GuiManager.unityObjects["FB_MatchedFriends_list"].SetActive(false);
        sc_GuiManager.unityObjects["SearchBar"].SetActive(false);

        // Play Animation
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Invit_Play_Recieved"].GetComponent<PackedSprite>().PlayAnim("Play");
    }

    /// <summary>
    /// Recieved play request button
    /// </summary>
    public void Btn_Buttons_Facebook_Recieved()
    {
        // Opening the received tab also clears the notification badge.
        fbWinState = SC_GuiManager.FBWinState.Recieved;
        PlaySound("Click");

        if (isKeyBoardOpen)
            touchScreenKeyboard.active = false;

        // Disable a collider and enable the others
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Invit_Play_Recieved"].gameObject.transform.FindChild
            ("Btn_Buttons_Facebook_RecievedList").
            GetComponent<BoxCollider>().enabled = false;
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Invit_Play_Recieved"].gameObject.transform.FindChild
            ("Btn_Buttons_Facebook_InviteList").
            GetComponent<BoxCollider>().enabled = true;
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Invit_Play_Recieved"].gameObject.transform.FindChild
            ("Btn_Buttons_Facebook_PlayList").
            GetComponent<BoxCollider>().enabled = true;
        Debug.Log("fbWinState" + fbWinState + "currentStatemachine : " + CurrentStateMachine);
        //Show recieved list
        //..AND clear notification badge!
        ResetNotificationBadge();
        sc_GuiManager.unityObjects["FB_List_Recieved"].SetActive(true);
        sc_GuiManager.unityObjects["FB_List_Play"].SetActive(false);
        sc_GuiManager.unityObjects["FB_List_Invite"].SetActive(false);
        sc_GuiManager.unityObjects["FB_MatchedFriends_list"].SetActive(false);
        sc_GuiManager.unityObjects["SearchBar"].SetActive(false);

        // Play Animation
        sc_GuiManager.unityObjects["Btn_Buttons_Facebook_Invit_Play_Recieved"].GetComponent<PackedSprite>().PlayAnim("Recieved");
    }

    /// <summary>
    /// Delete Invitation
    /// </summary>
    public void DeleteInvitationConfirmation(int _selectedFriendMail)
    {
        PlaySound("Click");
        // Stores the message-center row index. The confirmation dialog acts on it after this
        // method returns.
        ChoosenFriend = _selectedFriendMail;
        // Show the logic states and remove the corresponding
        sc_GuiManager.unityObjects["Lock_Collider"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Buttons_DeleteMailConfirmation"].SetActive(true);
        sc_GuiManager.unityObjects["Tab_Gui_DeleteMailConfirmation"].SetActive(true);


    }
    #endregion FacebookProfileMethods
}
