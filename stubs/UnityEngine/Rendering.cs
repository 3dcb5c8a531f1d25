// Stand-ins for Unity's Sprite, Mesh, MeshFilter, Material, Renderer, Bounds and Tree: named data, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float value) ? value : 0f;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] Mesh instance;

        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null)
                {
                    sharedMesh = instance = new Mesh();
                }
                else if (sharedMesh != instance)
                {
                    instance = new Mesh { name = sharedMesh.name + " Instance" };
                    sharedMesh = instance;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }
    }

    public class Renderer : Behaviour
    {
        public Material material;

        public Bounds bounds
        {
            get
            {
                // Unity gives the world-space box around the mesh, while this stub uses a box of
                // size one scaled by the absolute lossyScale at the position, ignoring the mesh
                // and rotation.
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            }
        }

        /// <summary>
        /// In Unity isVisible means some camera renders the object; this stub only checks enabled
        /// and active.
        /// </summary>
        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Tree : Component
    {
    }
}
