// Stand-in of the Unity engine (not Unity itself): the Android bridge. The activity's ad, mail, QQ and store calls are
// recorded in Host.AndroidCalls and logged; nothing answers, so no ad or reward video is ever watched to the end.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            string call = methodName + "(" + string.Join(",", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")";
            Host.AndroidCalls.Add(call);
            Debug.Log("Android " + className + "." + call);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(fieldName);
        }
    }
}
