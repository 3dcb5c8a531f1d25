// Stand-in for Unity Standard Assets' image effects: the bloom and blur camera filters, which the game only switches on and off.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// These are empty here, so no image is filtered, unlike the real camera effects.
    /// </summary>
    public class BloomOptimized : MonoBehaviour
    {
    }

    public class BlurOptimized : MonoBehaviour
    {
    }
}
