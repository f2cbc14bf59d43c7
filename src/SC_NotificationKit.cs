/*
 * Bridges the GCMReceiver callbacks to public static events and wraps the GCM registration calls.
 * While a component instance is enabled, OnEnable hooks private static handlers onto GCMReceiver's
 * static delegates. Each handler logs the event, records a text summary in _text and passes the
 * payload to the matching public event if anyone has subscribed. Registration goes through
 * Initialize, which may replace SENDER_IDS, and then Register, which passes SENDER_IDS to GCM.
 * Queued notifications are drained with GetRemoteNotifications or dropped with
 * ClearRemoteNotifications.
 */
using UnityEngine;

class SC_NotificationKit : MonoBehaviour
{
    public delegate void MessageReceived(System.Collections.Generic.Dictionary<string, object> table);
    public static event MessageReceived OnMessageReceived;

    public delegate void Registered(string regid);
    public static event Registered OnRegistered;

    public delegate void Unregistered(string regid);
    public static event Unregistered OnUnregistered;

    public delegate void Error(string error);
    public static event Error OnError;

    public delegate void DeleteMessage(int totalCnt);
    public static event DeleteMessage OnDeleteMessage;

    void OnEnable()
    {
        // The handlers are static, so each enabled instance adds another copy; with two instances
        // enabled, every event is forwarded twice.
        GCMReceiver._onMessage += new GCMReceiver.Message(onMessage);
        GCMReceiver._onRegistered += new GCMReceiver.Registered(onRegistered);
        GCMReceiver._onUnregistered += new GCMReceiver.Unregistered(onUnregistered);
        GCMReceiver._onError += new GCMReceiver.Error(onError);
        GCMReceiver._onDeleteMessages += new GCMReceiver.DeleteMessages(onDeleteMessages);
    }

    void OnDisable()
    {
        // Removing a new delegate for the same static method matches the one added in OnEnable,
        // because delegate equality compares target and method.
        GCMReceiver._onMessage -= new GCMReceiver.Message(onMessage);
        GCMReceiver._onRegistered -= new GCMReceiver.Registered(onRegistered);
        GCMReceiver._onUnregistered -= new GCMReceiver.Unregistered(onUnregistered);
        GCMReceiver._onError -= new GCMReceiver.Error(onError);
        GCMReceiver._onDeleteMessages -= new GCMReceiver.DeleteMessages(onDeleteMessages);
    }


    static void onError(string errorId)
    {
        Debug.Log("In Events: Error!!! " + errorId);
        _text = "In Events: Error: " + errorId;

        // The event is null when no one has subscribed, and invoking it then would throw
        // NullReferenceException. Every handler below uses the same check.
        if (OnError != null)
            OnError(errorId);
    }


    static void onMessage(System.Collections.Generic.Dictionary<string, object> table)
    {
        Debug.Log("In Events: Message!!!");
        // The summary puts each key=value pair on its own line after the header.
        _text = "In Events: Message: " + System.Environment.NewLine;
        foreach (string key in table.Keys)
        {
            _text += key + "=" + table[key] + System.Environment.NewLine;
        }

        if (OnMessageReceived != null)
            OnMessageReceived(table);
    }


    static void onRegistered(string registrationId)
    {
        Debug.Log("In Events: Registered!!! " + registrationId);
        _text = "In Events: Register: " + registrationId;

        if( OnRegistered != null)
            OnRegistered(registrationId);
    }


    static void onUnregistered(string registrationId)
    {
        Debug.Log("In Events: Unregistered!!! " + registrationId);
        _text = "In Events: Unregister: " + registrationId;

        if (OnUnregistered != null)
            OnUnregistered(registrationId);
    }


    static void onDeleteMessages(int total)
    {
        Debug.Log("In Events: DeleteMessages!!! " + total);
        _text = "In Events: DeleteMessages: " + total;

        if (OnDeleteMessage != null)
            OnDeleteMessage(total);
    }


    void Start()
    {

    }


    /// <summary>
    /// Keeps the dictionary it is given by reference, and Data returns that same instance.
    /// </summary>
    public class Notification
    {
        System.Collections.Generic.Dictionary<string, object> data;

        public Notification(System.Collections.Generic.Dictionary<string, object> d)
        {
            this.data = d;
        }

        public System.Collections.Generic.Dictionary<string, object> Data
        {
            get { return data; }
        }
    }


    /// <summary>
    /// Replaces the sender IDs that Register will use, so call it before Register.
    /// </summary>
    public static void Initialize(string[] senderIds)
    {
        GCM.Initialize();
        SENDER_IDS = senderIds;
    }

    /// <summary>
    /// Leaves SENDER_IDS as it is, so a later Register uses the last array set or the field's
    /// initial array.
    /// </summary>
    public static void Initialize()
    {
        GCM.Initialize();
    }

    public static void Register()
    {
        GCM.Register(SENDER_IDS);
    }

    public static void Unregister()
    {
        GCM.Unregister();
    }

    public static bool IsRegistered()
    {
        return GCM.IsRegistered();
    }

    public static string GetDeviceToken()
    {
        return GCM.GetRegistrationId();
    }

    public static System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> GetRemoteNotifications()
    {
        // Takes the pending list and clears the receiver's store only if the list is non-null. A
        // null result is returned as is, with nothing cleared.
        System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> data = GCMReceiver.Notifications;

        if(data != null)
        {
            GCMReceiver.ClearData();
        }

        return data;
    }

    public static void ClearRemoteNotifications()
    {
        GCMReceiver.ClearData();
    }

    /// <summary>
    /// Text of the most recent event, overwritten by each handler.
    /// </summary>
    static string _text = "(null)";
    /// <summary>
    /// Passed to GCM.Register; Initialize(string[]) overwrites it.
    /// </summary>
    static string[] SENDER_IDS = new string[] { "YOUR_GCM_SENDER_ID" };

    public static void SendMessage(string msg, string userName)
    {
        
    }

    void Update()
    {

    }

}
