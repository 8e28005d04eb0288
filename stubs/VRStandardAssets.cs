// Stand-in for the VR samples' input classes (VRStandardAssets.Utils.VRInput, VRInteractiveItem,
// VRStandardAssets.Menu.MenuButton): the host sets the headset's buttons and what the viewer gazes at.
using System;
using UnityEngine;

namespace VRStandardAssets.Utils
{
    public class VRInput : MonoBehaviour
    {
        public static VRInput Instance;
        public event Action OnClick;

        void Awake () => Instance = this;

        void Update ()
        {
            if (!Input.GetButtonUp("Fire1")) return;
            OnClick?.Invoke();
            // Every item hears every click, wherever the gaze is: the scripts check IsOver themselves.
            foreach (var item in FindObjectsOfType<VRInteractiveItem>()) item.Click();
        }
    }

    public class VRInteractiveItem : MonoBehaviour
    {
        /// <summary>What the viewer gazes at, set by the host.</summary>
        public static GameObject Gazed;

        public event Action OnClick;

        public bool IsOver => gameObject.activeInHierarchy && Gazed == gameObject;

        internal void Click () => OnClick?.Invoke();
    }
}

namespace VRStandardAssets.Menu
{
    public class MenuButton : MonoBehaviour { }
}
