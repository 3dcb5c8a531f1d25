// Stand-ins for Unity's Camera, Light and RenderSettings: view and lighting settings as data.
namespace UnityEngine
{
    /// <summary>
    /// View and light settings are kept as plain fields. The clear flags lack Unity's Depth and
    /// Nothing values.
    /// </summary>
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }

    public class Camera : Behaviour
    {
        public float far = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public static class RenderSettings
    {
        public static Color fogColor;
        public static float fogStartDistance;
        public static float fogEndDistance;
        public static Color ambientLight;
    }
}
