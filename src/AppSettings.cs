/*
 * Finds the storage root folders on an Android device and publishes them to the shared
 * SessionData.StoragePaths list, and can also report the device's manufacturer and model. Awake
 * keeps only the first instance in the static Instance field, and Start then fills the list.
 * GetStoragePaths uses JNI to read the primary external storage path and the activity's external
 * media directories. GetRootFolders then strips the app-specific suffix from each media directory.
 * Any exception is logged, leaving the list empty or partly filled.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class AppSettings : MonoBehaviour
{
    [HideInInspector] public Text testingText;
    public static AppSettings Instance;

    private void Awake()
    {
        // A later copy destroys its own GameObject and returns before overwriting Instance, so the
        // first instance stays the one reachable through the static field.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        // Each Start replaces the shared list rather than adding to an earlier one.
        VRStandardAssets.Common.SessionData.StoragePaths = new List<string>();

        var pathList = GetStoragePaths();

        VRStandardAssets.Common.SessionData.StoragePaths.AddRange(pathList);
    }

    private List<string> GetStoragePaths()
    {
        var path = string.Empty;

        // Collects diagnostic lines (paths, directory count, errors) while the lookup runs.
        var testing = new StringBuilder();

        var paths = new List<string>();
        try
        {
            //Get storage:
            IntPtr environment = AndroidJNI.FindClass("android/os/Environment");
            var getExternalStorageDirectory =
                AndroidJNI.GetStaticMethodID(environment, "getExternalStorageDirectory",
                    "()Ljava/io/File;");

            using (var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                IntPtr context = AndroidJNI.FindClass("android/content/Context");
                IntPtr class_File = AndroidJNI.FindClass("java/io/File");
                IntPtr method_list = AndroidJNIHelper.GetMethodID(class_File, "list", "()[Ljava/lang/String;");
                IntPtr methodID_File_getPath = AndroidJNIHelper.GetMethodID(class_File, "getPath",
                    "()Ljava/lang/String;");
                IntPtr methodID_File_exists = AndroidJNIHelper.GetMethodID(class_File, "exists", "()Z");
                IntPtr methodID_File_getAbsolutePath = AndroidJNIHelper.GetMethodID(class_File, "getAbsolutePath",
                    "()Ljava/lang/String;");
                IntPtr methodID_File_isDirectory = AndroidJNIHelper.GetMethodID(class_File, "isDirectory", "()Z");
                IntPtr methodID_File_getParentFile = AndroidJNIHelper.GetMethodID(class_File, "getParentFile",
                    "()Ljava/io/File;");

                var obj_File = AndroidJNI.CallStaticObjectMethod(environment,
                    getExternalStorageDirectory, new jvalue[] { });
                path = AndroidJNI.CallStringMethod(obj_File, methodID_File_getPath, new jvalue[] { });
                testing.AppendLine("Path: " + path);
                var cardRoot1 = AndroidJNI.CallObjectMethod(obj_File, methodID_File_getParentFile, new jvalue[] { });
                var cardRoot2 = AndroidJNI.CallObjectMethod(cardRoot1, methodID_File_getParentFile, new jvalue[] { });
                var obj_Files = AndroidJNI.CallObjectMethod(cardRoot2, method_list, new jvalue[] { });
                var array = AndroidJNIHelper.ConvertFromJNIArray<string[]>(obj_Files);


                var methodGetExternalMediaDirs =
                    AndroidJNIHelper.GetMethodID(context, "getExternalMediaDirs", "()[Ljava/io/File;");

                var jniFilesArray =
                    AndroidJNI.CallObjectMethod(currentActivity.GetRawObject(),
                        methodGetExternalMediaDirs, new jvalue[] { });

                // getExternalMediaDirs gives one entry per shared storage volume, so this count
                // sets how many root folders can come back.
                var numFiles = AndroidJNI.GetArrayLength(jniFilesArray);
                testing.AppendLine("externalDirs: " + numFiles);

                var fileList = new List<string>();
                for (var i = 0; i < numFiles; i++)
                {
                    var file = AndroidJNI.GetObjectArrayElement(jniFilesArray, i);

                    var filePath = AndroidJNI.CallStringMethod(file, methodID_File_getPath, new jvalue[] { });
                    fileList.Add(filePath);
                }

                // The primary storage path tells GetRootFolders which part of each media directory
                // to remove.
                paths = GetRootFolders(fileList, path);
                foreach (var file in paths)
                {
                    testing.AppendLine(file);
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            testing.AppendLine("Error: " + e.Message);
            path = e.ToString();
        }
        return paths;
    }


    private List<string> GetRootFolders(List<string> paths, string externalStoragePath)
    {
        var cardFolders = new List<string>();
        try
        {
            // Find returns the first media directory under primary storage. If none matches, it
            // returns null, and the next line throws into the catch.
            var primaryMediaPath = paths.Find(x => x.StartsWith(externalStoragePath));

            // The suffix is the app-specific tail. For example,
            // "/storage/emulated/0/Android/media/pkg" minus "/storage/emulated/0" leaves
            // "/Android/media/pkg". Removing that from "/storage/ABCD-1234/Android/media/pkg"
            // gives "/storage/ABCD-1234".
            var mediaFolderSuffix = primaryMediaPath.Replace(externalStoragePath, string.Empty);

            foreach (var file in paths)
            {
                // Replace removes every occurrence of the suffix, not only the trailing one.
                cardFolders.Add(file.Replace(mediaFolderSuffix, string.Empty));
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        return cardFolders;
    }

    public string GetAndroidPhoneModel()
    {
        try
        {
            using var androidJavaClass = new AndroidJavaClass("android.os.Build");
            var modelObj = androidJavaClass.GetStatic<string>("MODEL");
            var manufacturerObj = androidJavaClass.GetStatic<string>("MANUFACTURER");
            // The result is the manufacturer, then a space, then the model.
            return $"{manufacturerObj} {modelObj}";
        }
        catch (Exception)
        {
            // On failure, callers get this fixed message instead of an exception, so they cannot
            // tell it apart from a real model string by type alone.
            return "Error while getting phone model!";
        }
    }
}
