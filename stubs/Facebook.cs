// Stand-in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod): a plain sign-in service. Login signs in the user
// of the profile file named by the environment variable FACEBOOK_PROFILE (read at each Login; default
// Data/facebook_profile.json beside the Stubs assembly): "me" (id, name, first_name, last_name, email, picture),
// "friends" (id, name, installed, picture) and "invitable_friends" (id, name, picture). A picture is a URL or a file
// name relative to the profile file (made an absolute file:// URL at load). API answers graph queries on that data.
// As from the real SDK, every answer arrives on a later frame (a hidden object's Update delivers it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { GET, POST, DELETE }
}

public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FB
{
    static Dictionary<string, object> profile;
    static int requests;
    static Pump pump;
    static readonly List<Action> answers = new List<Action>();

    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; } = string.Empty;

    /// <summary>onHideUnity is never called: the stand-in shows no UI over the game.</summary>
    public static void Init(Action onInitComplete, Action<bool> onHideUnity)
    {
        Later(onInitComplete);
    }

    public static void Login(string scope, Action<FBResult> callback)
    {
        profile = Load();
        IsLoggedIn = true;
        UserId = (string)((Dictionary<string, object>)profile["me"])["id"];
        Answer(callback, new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", UserId } }, null);
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        UserId = string.Empty;
        profile = null;
    }

    /// <summary>GET "me" or "me/EDGE" (an edge is a list in the profile, answered as {"data": [...]}), with an
    /// optional ?fields= list (a field's modifiers such as .width(160) are ignored); without it, all but the picture.</summary>
    public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback)
    {
        string[] parts = query.Split('?');
        string key = parts[0] == "me" ? "me" : parts[0].StartsWith("me/") ? parts[0].Substring(3) : "";
        string fields = parts.Skip(1).SelectMany(p => p.Split('&')).Where(p => p.StartsWith("fields=")).Select(p => p.Substring(7)).FirstOrDefault();
        List<string> names = fields == null ? null : fields.Split(',').Select(f => f.Split('.', '(')[0]).Concat(new[] { "id" }).ToList();
        Func<object, object> pick = o => ((Dictionary<string, object>)o).Where(e => names == null ? e.Key != "picture" : names.Contains(e.Key)).ToDictionary(e => e.Key, e => e.Value);
        object node;
        if (!IsLoggedIn || method != Facebook.HttpMethod.GET || !profile.TryGetValue(key, out node))
            Fail(callback, "Unsupported request: " + method + " " + query);
        else if (node is List<object>)
            Answer(callback, new Dictionary<string, object> { { "data", ((List<object>)node).Select(pick).ToList() } }, null);
        else
            Answer(callback, pick(node), null);
    }

    /// <summary>Sends a request to friends of the signed-in user (installed or invitable); an unknown id fails.</summary>
    public static void AppRequest(string message, string[] to, string data, string title, Action<FBResult> callback)
    {
        string unknown = !IsLoggedIn ? "not logged in" : to.FirstOrDefault(id => !Friends().Any(f => (string)f["id"] == id));
        if (unknown != null)
            Fail(callback, "Cannot send a request to " + unknown);
        else
            Answer(callback, new Dictionary<string, object> { { "request", (++requests).ToString() }, { "to", to.ToList() } }, null);
    }

    public static void Feed(string link = "", string linkName = "", string linkCaption = "", string picture = "", Action<FBResult> callback = null)
    {
        if (!IsLoggedIn)
            Fail(callback, "not logged in");
        else
            Answer(callback, new Dictionary<string, object> { { "id", UserId + "_" + (++requests) } }, null);
    }

    static IEnumerable<Dictionary<string, object>> Friends()
    {
        return new[] { "friends", "invitable_friends" }.Where(profile.ContainsKey).SelectMany(k => ((List<object>)profile[k]).Cast<Dictionary<string, object>>());
    }

    static void Fail(Action<FBResult> callback, string error)
    {
        Answer(callback, new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", error } } } }, error);
    }

    static void Answer(Action<FBResult> callback, object json, string error)
    {
        string text = MiniJSON.Json.Serialize(json);
        Later(() => { if (callback != null) callback(new FBResult(text, error)); });
    }

    static Dictionary<string, object> Load()
    {
        string file = Environment.GetEnvironmentVariable("FACEBOOK_PROFILE");
        file = Path.GetFullPath(string.IsNullOrEmpty(file) ? Path.Combine(Path.GetDirectoryName(typeof(FB).Assembly.Location), "Data", "facebook_profile.json") : file);
        Dictionary<string, object> p = (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(file));
        foreach (object node in p.Values)
            foreach (Dictionary<string, object> person in node is List<object> ? ((List<object>)node).Cast<Dictionary<string, object>>() : new[] { (Dictionary<string, object>)node })
            {
                object pic;
                if (!person.TryGetValue("picture", out pic) || !(pic is string)) continue;
                string url = (string)pic;
                if (!url.Contains("://")) url = new Uri(Path.Combine(Path.GetDirectoryName(file), url)).AbsoluteUri;
                person["picture"] = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", url } } } };
            }
        return p;
    }

    static void Later(Action answer)
    {
        if (pump == null)
        {
            GameObject go = new GameObject("FacebookSDK");
            UnityEngine.Object.DontDestroyOnLoad(go);
            pump = go.AddComponent<Pump>();
        }
        answers.Add(answer);
    }

    class Pump : MonoBehaviour
    {
        void Update()
        {
            Action[] due = answers.ToArray();
            answers.Clear();
            foreach (Action a in due) a();
        }

        void OnDestroy() { pump = null; }
    }
}
