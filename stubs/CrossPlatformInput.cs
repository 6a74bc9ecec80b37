// Stand-in for Standard Assets' cross-platform input (namespace UnityStandardAssets.CrossPlatformInput):
// named virtual axes that the host's on-screen sticks set and the scripts read.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
        public static void SetAxis(string name, float value) => axes[name] = value;
    }

    public class Joystick : MonoBehaviour { }
}
