// Stand-in for Unity's UnityAction: a callback without arguments.
namespace UnityEngine.Events
{
    /// <summary>
    /// Only the form without arguments exists; Unity also has generic UnityAction versions.
    /// </summary>
    public delegate void UnityAction();
}
