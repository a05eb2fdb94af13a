// Stand-in for Plugin.FirebasePushNotification: keeps the subscribed topics and raises
// OnTokenRefresh when the phone stand-in hands the push service a new token.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token) => Token = token;

        public string Token { get; }
    }

    public delegate void FirebasePushNotificationTokenEventHandler(object source, FirebasePushNotificationTokenEventArgs e);

    public class FirebasePushNotificationManager
    {
        readonly List<string> topics = new List<string>();

        public string[] SubscribedTopics => topics.ToArray();

        public event FirebasePushNotificationTokenEventHandler OnTokenRefresh;

        public void Subscribe(string topic)
        {
            if (!topics.Contains(topic))
                topics.Add(topic);
        }

        /// <summary>The push service issues a new token to the app.</summary>
        public void RefreshToken(string token) =>
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
    }

    public static class CrossFirebasePushNotification
    {
        /// <summary>The app's process ends with its subscriptions; a new one gets a fresh service.</summary>
        public static FirebasePushNotificationManager Current { get; private set; } = new FirebasePushNotificationManager();

        public static void Reset() => Current = new FirebasePushNotificationManager();
    }
}
