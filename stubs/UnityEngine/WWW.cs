// Stand-in for UnityEngine's WWW and WWWForm (the Unity engine is not available here). No network is reached from
// here: every request finishes at once with a connection error, and is logged.
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Debug.Log("[WWW] " + url);
        }

        public override bool keepWaiting { get { return false; } }
        public string error { get { return "Cannot connect to destination host"; } }
        public string text { get { return ""; } }
        public Texture2D texture { get { return new Texture2D(); } }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class WWWForm
    {
        readonly StringBuilder fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (fields.Length > 0)
                fields.Append('&');
            fields.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
    }
}
