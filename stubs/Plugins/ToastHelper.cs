// Stand-in for the Android toast plugin (ToastPlugin.ToastHelper): prints the toast.
using System;

namespace ToastPlugin {
    public static class ToastHelper {
        public static string lastToast;

        public static void ShowToast(string text, bool isLong) {
            lastToast = text;
            Console.WriteLine("[Toast] " + text);
        }
    }
}
