// Stand-in for Unity's platform bits: SystemInfo, the Android Java bridge (no Java VM: calls answer defaults, but
// Build.VERSION.SDK_INT, which says the device is an Android 9 phone, API level 28) and ShaderVariantCollection.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>A hash of the machine and the data folder: stable between runs, different per GAME_DATA_DIR.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var key = Environment.MachineName + "|" + Application.persistentDataPath;
                var hash = SHA1.HashData(Encoding.UTF8.GetBytes(key));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string deviceModel { get { return "Stand-in device (" + RuntimeInformation.OSArchitecture + ")"; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    /// <summary>A Java object handle; with no Java VM, every call answers its type's default (an inert handle for Java objects).</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        internal static T Default<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(member);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Default<T>(methodName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "android.os.Build$VERSION" && fieldName == "SDK_INT" && typeof(T) == typeof(int)) return (T)(object)28;
            return Default<T>(fieldName);
        }
        public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(methodName); }
    }

    public sealed class ShaderVariantCollection : Object
    {
        public bool isWarmedUp { get; private set; }
        public void WarmUp() { isWarmedUp = true; }
    }
}
