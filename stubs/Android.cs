// Stand-in for Unity's Java bridge (AndroidJNI, AndroidJNIHelper, AndroidJavaClass,
// AndroidJavaObject, jvalue) and the Android device behind it: exactly the calls that AppSettings
// makes. Storage comes from EXTERNAL_STORAGE (the primary volume) and SECONDARY_STORAGE (removable
// volumes, ':'-separated), read at each call; without EXTERNAL_STORAGE there is no device and the
// calls fail, as they do off Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct jvalue { }

    public static class AndroidJNI
    {
        const string Package = "org.example.videoplayer";

        // Classes, method ids and Java objects: a handle is an index into this table, 0 being null.
        static readonly List<object> refs = new List<object> { null };

        record JavaFile (string Path);

        internal static IntPtr Ref (object value)
        {
            if (value == null) return IntPtr.Zero;
            refs.Add(value);
            return refs.Count - 1;
        }

        internal static object Deref (IntPtr handle) => refs[(int)handle];

        internal static string PrimaryStorage => Environment.GetEnvironmentVariable("EXTERNAL_STORAGE")
            ?? throw new InvalidOperationException("No Android device: AndroidJNI works only on Android.");

        public static IntPtr FindClass (string name)
        {
            _ = PrimaryStorage;
            return Ref(name);
        }

        public static IntPtr GetStaticMethodID (IntPtr clazz, string name, string sig) => Ref(name);

        public static IntPtr CallStaticObjectMethod (IntPtr clazz, IntPtr methodID, jvalue[] args) => Ref(Invoke(clazz, methodID));

        public static IntPtr CallObjectMethod (IntPtr obj, IntPtr methodID, jvalue[] args) => Ref(Invoke(obj, methodID));

        public static string CallStringMethod (IntPtr obj, IntPtr methodID, jvalue[] args) => (string)Invoke(obj, methodID);

        public static int GetArrayLength (IntPtr array) => ((Array)Deref(array)).Length;

        public static IntPtr GetObjectArrayElement (IntPtr array, int index) => ((IntPtr[])Deref(array))[index];

        static object Invoke (IntPtr target, IntPtr methodID)
        {
            var self = Deref(target) ?? throw new NullReferenceException("java.lang.NullPointerException");
            string path = (self as JavaFile)?.Path;
            switch ((string)Deref(methodID))
            {
                case "getExternalStorageDirectory":
                    return new JavaFile(PrimaryStorage);
                case "getPath":
                    return path;
                case "getParentFile":
                    return Path.GetDirectoryName(path) is string parent ? new JavaFile(parent) : null;
                case "list":
                    return Directory.Exists(path) ? Directory.GetFileSystemEntries(path).Select(Path.GetFileName).ToArray() : null;
                case "getExternalMediaDirs":
                    // One app media folder per mounted volume: a volume missing on this machine is not mounted.
                    string secondary = Environment.GetEnvironmentVariable("SECONDARY_STORAGE") ?? "";
                    return secondary.Split(':', StringSplitOptions.RemoveEmptyEntries).Prepend(PrimaryStorage).Where(Directory.Exists)
                        .Select(volume => Ref(new JavaFile(volume + "/Android/media/" + Package))).ToArray();
                default:
                    throw new MissingMethodException("java.lang.NoSuchMethodError: " + (string)Deref(methodID));
            }
        }
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID (IntPtr javaClass, string methodName, string signature) => AndroidJNI.GetStaticMethodID(javaClass, methodName, signature);

        public static ArrayType ConvertFromJNIArray<ArrayType> (IntPtr array) => (ArrayType)AndroidJNI.Deref(array);
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly IntPtr handle;

        internal AndroidJavaObject (IntPtr handle) => this.handle = handle;
        public IntPtr GetRawObject () => handle;
        public void Dispose () { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass (string className) : base(AndroidJNI.FindClass(className)) { }

        /// <summary>UnityPlayer.currentActivity, and android.os.Build's MANUFACTURER and MODEL.</summary>
        public FieldType GetStatic<FieldType> (string fieldName)
        {
            object value = fieldName switch
            {
                "currentActivity" => new AndroidJavaObject(AndroidJNI.Ref("activity")),
                "MANUFACTURER" => "Stand-in",
                "MODEL" => "Android device",
                _ => throw new MissingFieldException("java.lang.NoSuchFieldError: " + fieldName)
            };
            return (FieldType)value;
        }
    }
}
