// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNIHelper): the device's native shell; calls are logged and answer default values.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class AndroidJNIHelper
    {
        public static bool debug;
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("Android: new " + className + "(" + Args(args) + ")");
        }

        protected AndroidJavaObject(string className, bool isClass)
        {
            this.className = className;
            Debug.Log("Android: class " + className);
        }

        protected static string Args(object[] args)
        {
            return args == null ? "" : string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("Android: " + className + "." + methodName + "(" + Args(args) + ")");
        }

        /// <summary>
        /// Only logs and returns default(T) without running Java, unlike Unity, which calls the
        /// static Java method through JNI and returns its result.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Debug.Log("Android: " + className + "." + methodName + "(" + Args(args) + ")");
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
