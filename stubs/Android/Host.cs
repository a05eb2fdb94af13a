// Stand-in for the Android device that hosts the app: its main thread (a queue that the phone
// stand-in pumps until the app has settled), the launcher, the toasts shown and the SMS that arrive.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Gms.Auth.Api.Phone;

namespace Android.App
{
    public static class Host
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static readonly MainThreadContext context = new MainThreadContext();
        static readonly List<(Context, BroadcastReceiver, IntentFilter)> receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();
        static int operations;
        static Thread mainThread;

        public static List<string> Toasts { get; } = new List<string>();

        public static bool IsMainThread => Thread.CurrentThread == mainThread;

        public static void Post(Action action) => queue.Add(action);

        /// <summary>Starts the activity as the launcher does, and lets the app settle.</summary>
        public static TActivity Launch<TActivity>() where TActivity : Activity, new()
        {
            var activity = new TActivity();
            Run(() => activity.Create(null));
            return activity;
        }

        /// <summary>Runs the action on the main thread, then pumps it until nothing is queued or awaited.</summary>
        public static void Run(Action action)
        {
            Post(action);
            mainThread = Thread.CurrentThread;
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                var deadline = DateTime.UtcNow.AddSeconds(30);
                while (queue.TryTake(out var next, 10) || operations > 0 || queue.Count > 0)
                {
                    next?.Invoke();
                    if (DateTime.UtcNow > deadline)
                        throw new TimeoutException("The app did not settle.");
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        internal static void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter) =>
            receivers.Add((context, receiver, filter));

        /// <summary>An SMS arrives: while the SMS retriever runs, it is broadcast to the receivers that wait for it.</summary>
        public static void DeliverSms(string text)
        {
            if (!SmsRetrieverClient.Started)
                return;
            SmsRetrieverClient.Started = false;
            var intent = new Intent(SmsRetriever.SmsRetrievedAction);
            intent.Extras.PutString(SmsRetriever.ExtraSmsMessage, text);
            foreach (var (owner, receiver, filter) in receivers.ToArray())
                if (filter.MatchAction(intent.Action))
                    receiver.OnReceive(owner, intent);
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

            public override void OperationStarted() => Interlocked.Increment(ref operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref operations);

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
