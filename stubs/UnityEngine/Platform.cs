// Stand-in for UnityEngine's platform services: Input, KeyCode, PlayerPrefs, Application, SystemInfo, Screen, Handheld, Ping, SystemLanguage (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Return = 13, Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and Save does nothing, so nothing survives the
        /// process. Unity's PlayerPrefs write to disk.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// This is fixed to Vietnamese, where Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Vietnamese; } }
        public static string bundleIdentifier { get { return "com.example.game"; } }
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
        public static string deviceModel { get { return "Stand-in Device"; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1136 by 640, where Unity reports the real screen.
        /// </summary>
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("[Vibrate]"); }
    }

    // No network here: only this machine answers a ping, at once.
    public sealed class Ping
    {
        public Ping(string address)
        {
            isDone = address == "127.0.0.1" || address == "::1" || address == "localhost";
            time = isDone ? 0 : -1;
        }
        public bool isDone { get; private set; }
        public int time { get; private set; }
        public void DestroyPing() { }
    }
}

namespace UnityEngine
{
    // Unity's legacy Network: only the local player's address is read.
    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }

    public struct NetworkPlayer
    {
        public string ipAddress { get { return "127.0.0.1"; } }
    }
}
