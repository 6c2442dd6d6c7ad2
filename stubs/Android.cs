// Stand-in for Android's Java bridge (AndroidJavaClass, AndroidJavaObject): there is no Java VM
// here, so each object records the calls made on it, a static field reads as its qualified name,
// and startActivity prints the intent it is handed: its class and each recorded call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        readonly List<(string method, object[] args)> calls = new List<(string, object[])>();

        public AndroidJavaObject(string className) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return this is T self ? self : default;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            if (methodName == "startActivity" && args.FirstOrDefault() is AndroidJavaObject intent)
            {
                Console.WriteLine("Android " + className + " startActivity: " + intent.className);
                foreach (var (m, a) in intent.calls) Console.WriteLine("  " + m + "(" + string.Join(", ", a) + ")");
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) : base(className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            string qualified = className + "." + fieldName;
            if (typeof(T) == typeof(string)) return (T)(object)qualified;
            return (T)(object)new AndroidJavaObject(qualified);
        }
    }
}
