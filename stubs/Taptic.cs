// Stand-in for the Taptic plug-in's haptics device: the phone has haptics, and each impact is printed.
using UnityEngine;

namespace TapticPlugin
{
    public enum ImpactFeedback
    {
        Light,
        Midium,
        Heavy
    }

    public static class TapticManager
    {
        public static void Impact(ImpactFeedback Feedback)
        {
            Debug.Log("taptic: " + Feedback);
        }

        public static bool IsSupport()
        {
            return true;
        }
    }
}
