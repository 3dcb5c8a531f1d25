// Stand-ins for Unity's Canvas and CanvasGroup: UI roots as data.
namespace UnityEngine
{
    /// <summary>
    /// This is empty, so nothing is laid out or drawn, unlike Unity's Canvas.
    /// </summary>
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}
