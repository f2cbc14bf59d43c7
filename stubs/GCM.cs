// Stand-in for the GCM push plug-in (GCM, GCMReceiver): this device's push service. Register hands out the device's
// registration id through GCMReceiver._onRegistered. A test delivers a push with GCMReceiver.Deliver(message): it is
// kept in Notifications and raised through _onMessage.
using System;
using System.Collections.Generic;

public static class GCM
{
    static readonly string deviceId = "gcm-" + Guid.NewGuid().ToString("N");
    static bool registered;

    /// <summary>Nothing to set up in-process; registering works without it, as the game calls Register only.</summary>
    public static void Initialize() { }

    public static void Register(params string[] senderIds)
    {
        if (senderIds == null || senderIds.Length == 0)
        {
            if (GCMReceiver._onError != null) GCMReceiver._onError("SERVICE_NOT_AVAILABLE");
            return;
        }
        registered = true;
        if (GCMReceiver._onRegistered != null) GCMReceiver._onRegistered(deviceId);
    }

    public static void Unregister()
    {
        if (!registered) return;
        registered = false;
        if (GCMReceiver._onUnregistered != null) GCMReceiver._onUnregistered(deviceId);
    }

    public static bool IsRegistered() { return registered; }

    public static string GetRegistrationId() { return registered ? deviceId : string.Empty; }
}

public static class GCMReceiver
{
    public delegate void Message(Dictionary<string, object> table);
    public delegate void Registered(string registrationId);
    public delegate void Unregistered(string registrationId);
    public delegate void Error(string errorId);
    public delegate void DeleteMessages(int total);

    public static Message _onMessage;
    public static Registered _onRegistered;
    public static Unregistered _onUnregistered;
    public static Error _onError;
    public static DeleteMessages _onDeleteMessages;

    static readonly List<Dictionary<string, object>> received = new List<Dictionary<string, object>>();

    /// <summary>A copy of the messages received and not yet cleared.</summary>
    public static List<Dictionary<string, object>> Notifications
    {
        get { return new List<Dictionary<string, object>>(received); }
    }

    public static void ClearData() { received.Clear(); }

    /// <summary>A push message reaching this device (tests call this).</summary>
    public static void Deliver(Dictionary<string, object> message)
    {
        received.Add(message);
        if (_onMessage != null) _onMessage(message);
    }
}
