using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using AssemblyCSharp;

/// <summary>
/// Player accounts on the App42 user service. App42Init must run first (the engine's Start); the answers
/// arrive through SC_Listener_App42's static events.
/// </summary>
public class SC_App42Kit : MonoBehaviour
{
    static UserService userService;
    readonly SC_Listener_App42 listener = new SC_Listener_App42();

    public static void App42Init(string apiKey, string secretKey)
    {
        App42API.Initialize(apiKey, secretKey);
        userService = App42API.BuildUserService();
    }

    public void InitUser(string userName, string password, string email)
    {
        Debug.Log("App42 create user " + userName);
        userService.CreateUser(userName, password, email, listener);
    }

    public void getUser(string userName)
    {
        userService.GetUser(userName, new SC_Listener_App42.GetUserCallBack());
    }

    public void DeleteUser(string userName)
    {
        Debug.Log("App42 delete user " + userName);
        userService.DeleteUser(userName, listener);
    }
}
