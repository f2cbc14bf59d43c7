/*
 * Holds one Facebook friend's ID, name, picture URL, loaded texture and two flags, and finds a
 * friend by ID in a list. Both Equals overloads compare only the ID, so entries with the same ID
 * but different names count as equal. BinarySearchInList needs a list already sorted by ID in
 * CompareTo order, and returns the index or -1.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FacebookFriendInfo
{
    private string facebookID;
    private string userName;
    private string pictureURL;
    private bool isInstalled;
    private Texture2D picture;
    private bool isOnlineOnApp42;

	/// <summary>
	/// Picture and the online flag start at their defaults, null and false, until set.
	/// </summary>
	public FacebookFriendInfo(string _facebookId, string _userName, string _PictureURL, bool _isInstalled)
	{
        FacebookID = _facebookId;
        UserName = _userName;
        pictureURL = _PictureURL;
        isInstalled = _isInstalled;
	}
    
    public bool Equals(FacebookFriendInfo fi)
    {
        if (this.FacebookID.CompareTo(fi.FacebookID) == 0)
            return true;
        
        return false;
    }
    
    public bool Equals(string facebookId)
    {
        // A null argument gives false, because string CompareTo(null) is positive.
        if (this.FacebookID.CompareTo(facebookId) == 0)
            return true;
        
        return false;
    }
    
    public static int BinarySearchInList (List<FacebookFriendInfo> _list, string _facebookId)
    {
        int low = 0;
        int upperbound = _list.Count - 1;
        int middle = 0;
        
        while (low <= upperbound) 
        {
            // Example: with 5 items, low 0 and upperbound 4 give middle 2, and if item 2's ID
            // sorts after the target, upperbound becomes 1.
            middle = (low + upperbound) / 2;
            
            if (_list[middle].facebookID.Equals (_facebookId)) 
            {
                return middle;
            } 
            
            if (_list[middle].facebookID.CompareTo (_facebookId) > 0) 
            {
                upperbound = middle - 1;
            } 
            else
            if (_list[middle].facebookID.CompareTo (_facebookId) < 0) 
            {
                low = middle + 1;
            }
        }
        
        // An empty list sets upperbound to -1, skips the loop and lands here.
        return -1;
    }
    
    public string FacebookID
    {
        get { return facebookID; }
        set { facebookID = value; }
    }
    
    public string UserName
    {
        get { return userName; }
        set { userName = value; }
    }

    public string PictureURL
    {
        get { return pictureURL; }
        set { pictureURL = value; }
    }

    public bool IsInstalled
    {
        get { return isInstalled; }
        set { isInstalled = value; }
    }

    public Texture2D Picture
    {
        get { return picture; }
        set { picture = value; }
    }

    public bool IsOnlineOnApp42
    {
        get { return isOnlineOnApp42; }
        set { isOnlineOnApp42 = value; }
    }
}//class
