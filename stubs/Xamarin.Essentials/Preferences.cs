// Stand-in for Xamarin.Essentials' Preferences, whose package throws on this platform:
// the app's preferences, kept in memory for as long as the process lives.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static bool ContainsKey(string key) => values.ContainsKey(key);

        public static string Get(string key, string defaultValue) =>
            values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void Set(string key, string value) => values[key] = value;

        public static void Remove(string key) => values.Remove(key);

        public static void Clear() => values.Clear();
    }
}
