using System.Collections.Generic;

namespace VRStandardAssets.Common
{
    /// <summary>
    /// What the scenes share: the storage roots found at start, the chosen video and the videos on
    /// offer, in the order NextVideo walks them.
    /// </summary>
    public static class SessionData
    {
        public static List<string> StoragePaths = new List<string>();

        public static string VideoName;

        public static List<string> videos = new List<string>();
    }
}
