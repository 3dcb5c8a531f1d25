// Stand-in for Unity Standard Assets' CrossPlatformInputManager: the on-screen joystick's axes, set by the host.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }

        public static void SetAxisValue(string name, float value)
        {
            axes[name] = value;
        }
    }
}
