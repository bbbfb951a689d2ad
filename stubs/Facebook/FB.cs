// Stand-in for the Facebook Unity SDK (Facebook.Unity.FB): no network, events are recorded and printed.
using System;
using System.Collections.Generic;

namespace Facebook.Unity {
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB {
        public static bool IsInitialized { get; private set; }
        public static readonly List<string> loggedEvents = new List<string>();

        /// <summary>
        /// Reports ready at once and calls back before returning, whereas the SDK initializes
        /// asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null) {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// Does nothing here, whereas the SDK logs an app activation.
        /// </summary>
        public static void ActivateApp() {
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) {
            var text = logEvent;
            if (valueToSum != null) text += " value=" + valueToSum.Value;
            if (parameters != null) {
                foreach (var p in parameters) text += " " + p.Key + "=" + p.Value;
            }
            loggedEvents.Add(text);
            Console.WriteLine("[FB] " + text);
        }
    }
}
