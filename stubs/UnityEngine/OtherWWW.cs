// Stand-in for UnityEngine's WWW and WWWForm (Unity engine is not available here): no network here, every request ends at once with an error.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) { fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? "")); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }

    public class WWW : CustomYieldInstruction
    {
        public WWW(string url) { }
        public WWW(string url, byte[] postData) { }
        public bool isDone { get { return true; } }
        public string text { get { return ""; } }
        public string error { get { return "no network"; } }
        public override bool keepWaiting { get { return false; } }
    }
}
