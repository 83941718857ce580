// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass): calls go to a stand-in of the named Java
// class registered with AndroidJavaClass.Register; with none registered the constructor throws, as off Android.
// A Java side is a function (method or field name, arguments) -> result; it throws for an unknown name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly Func<string, object[], object> java;
        public AndroidJavaObject(Func<string, object[], object> java) { this.java = java; }
        public void Call(string methodName, params object[] args) => java(methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)java(methodName, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, Func<string, object[], object>> classes = new Dictionary<string, Func<string, object[], object>>();

        /// <summary>Host/test hook: the stand-in of a Java class's static methods and fields.</summary>
        public static void Register(string className, Func<string, object[], object> statics) => classes[className] = statics;

        public AndroidJavaClass(string className) : base(classes.TryGetValue(className, out var c) ? c
            : throw new Exception("Java class " + className + " is not available (not on Android)")) { }

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Call<T>(fieldName);
    }
}
