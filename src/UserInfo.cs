/*
 * Plain container for one user's account and Facebook details; each field starts as an empty
 * string until it is assigned.
 */
using UnityEngine;

public class UserInfo
{

	/*1.deviceUniqueIdentifier -- Device UniqueId
	  2.email -- user email
	  3.userName
	  4.firstName
	  5.lastName
	  6.pictureUrl
	  7.facebookId
	  8.facebookAccessToken
	  9.password
	  */
	public string deviceUniqueIdentifier = string.Empty;
	public string email = string.Empty;
	public string userName = string.Empty;
	public string firstName = string.Empty;
	public string lastName = string.Empty;
	public string pictureUrl = string.Empty;
	public string facebookId = string.Empty;
	public string facebookAccessToken = string.Empty;
	public string password = string.Empty;

	public UserInfo ()
	{
	}

	/// <summary>
	/// Copies each argument into the field of the same name in order, without checking, so a null
	/// argument is stored as null.
	/// </summary>
	public UserInfo (string _DeviceUniqueIdentifier, 
		string _Email,
		string _UserName,
		string _FirstName,
		string _LastName,
		string _PictureUrl,
		string _FacebookId, 
		string _FacebookAccessToken,
		string _Password) {
		deviceUniqueIdentifier = _DeviceUniqueIdentifier;
		email = _Email;
		userName = _UserName;
		firstName = _FirstName;
		lastName = _LastName;
		pictureUrl = _PictureUrl;
		facebookId = _FacebookId;
		facebookAccessToken = _FacebookAccessToken;
		password = _Password;

	}

}
