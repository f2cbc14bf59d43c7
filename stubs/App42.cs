// Stand-in for the App42 user service (the game's player accounts): an in-process service keeping users by name,
// shared by every service object in the process. Answers are delivered synchronously through the App42CallBack.
using System;
using System.Collections.Generic;

namespace com.shephertz.app42.paas.sdk.csharp
{
    /// <summary>The caller's answer object: OnSuccess gets the response, OnException the failure.</summary>
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception e);
    }

    public class App42Response { }

    public class App42Exception : Exception
    {
        public App42Exception(string message) : base(message) { }
    }

    public static class App42API
    {
        static string apiKey, secretKey;

        public static void Initialize(string api, string secret)
        {
            apiKey = api;
            secretKey = secret;
        }

        public static user.UserService BuildUserService()
        {
            if (apiKey == null) throw new App42Exception("App42API is not initialized");
            return new user.UserService();
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.user
{
    public class User : App42Response
    {
        readonly string userName;

        internal User(string name) { userName = name; }

        public string GetUserName() { return userName; }
    }

    public class UserService
    {
        static readonly Dictionary<string, User> users = new Dictionary<string, User>();

        /// <summary>
        /// Forgets every user, as a fresh service would (tests start from it).
        /// </summary>
        public static void Reset() { users.Clear(); }

        public void CreateUser(string userName, string password, string email, App42CallBack callBack)
        {
            if (users.ContainsKey(userName))
                callBack.OnException(new App42Exception("The request parameters are invalid. Username '" + userName + "' already exists."));
            else
                callBack.OnSuccess(users[userName] = new User(userName));
        }

        public void GetUser(string userName, App42CallBack callBack)
        {
            User u;
            if (users.TryGetValue(userName, out u)) callBack.OnSuccess(u);
            else callBack.OnException(new App42Exception("User by the name '" + userName + "' does not exist."));
        }

        public void DeleteUser(string userName, App42CallBack callBack)
        {
            if (users.Remove(userName)) callBack.OnSuccess(new App42Response());
            else callBack.OnException(new App42Exception("User by the name '" + userName + "' does not exist."));
        }
    }
}
