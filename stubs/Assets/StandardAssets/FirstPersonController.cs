// Stand-in for Unity Standard Assets' FirstPersonController: the player's walking controller, reduced to the head-bob flag the game sets.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    /// <summary>
    /// This stub moves nothing, while the real controller moves the player from input every frame.
    /// </summary>
    public class FirstPersonController : MonoBehaviour
    {
        public bool m_UseHeadBob = true;
    }
}
