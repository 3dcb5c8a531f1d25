// Stand-ins for Unity's physics: colliders as world boxes, raycasts, trigger and collision messages, rigidbodies moved by their velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal void GetBox(out Vector3 min, out Vector3 max)
        {
            // Every collider that is not a BoxCollider, a CharacterController included, is treated
            // here as a unit cube around its transform, whereas Unity uses each shape's own
            // geometry, such as the controller's capsule.
            BoxCollider box = this as BoxCollider;
            Vector3 center = box != null ? box.center : Vector3.zero;
            Vector3 half = (box != null ? box.size : Vector3.one) * 0.5f;
            min = Vector3.one * float.PositiveInfinity;
            max = Vector3.one * float.NegativeInfinity;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                Vector3 p = transform.TransformPoint(center + corner);
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
        }

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class CharacterController : Collider
    {
    }

    public enum RigidbodyInterpolation
    {
        None,
        Interpolate
    }

    public enum RigidbodyConstraints
    {
        None
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyInterpolation interpolation;
        public RigidbodyConstraints constraints;
        Vector3 force;
        Vector3 torque;

        public void AddForce(Vector3 force)
        {
            this.force += force;
        }

        public void AddForce(float x, float y, float z)
        {
            AddForce(new Vector3(x, y, z));
        }

        public void AddTorque(Vector3 torque)
        {
            this.torque += torque;
        }

        public void AddTorque(float x, float y, float z)
        {
            AddTorque(new Vector3(x, y, z));
        }

        public void Sleep()
        {
            velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
        }

        internal void Move(float dt)
        {
            ConstantForce constant = GetComponent<ConstantForce>();
            if (constant != null && constant.enabled)
            {
                force += constant.force + transform.rotation * constant.relativeForce;
                torque += constant.torque;
            }
            if (!isKinematic)
            {
                // No gravity is added whatever useGravity holds, constraints are ignored and
                // torque is divided by mass alone, unlike Unity, which applies Physics.gravity,
                // honours constraints and uses an inertia tensor.
                velocity = (velocity + force * (dt / mass)) * (1f / (1f + drag * dt));
                angularVelocity += torque * (dt / mass);
                transform.position += velocity * dt;
                float angle = angularVelocity.magnitude * dt * 57.29578f;
                if (angle > 0f)
                {
                    transform.rotation = Quaternion.AngleAxis(angle, angularVelocity) * transform.rotation;
                }
            }
            force = Vector3.zero;
            torque = Vector3.zero;
        }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force;
        public Vector3 relativeForce;
        public Vector3 torque;
    }

    public class Collision
    {
        readonly Collider other;

        internal Collision(Collider other)
        {
            this.other = other;
        }

        public GameObject gameObject => other.attachedRigidbody != null ? other.attachedRigidbody.gameObject : other.gameObject;

        public Transform transform => gameObject.transform;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;

        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, null, "Player" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static List<(Collider, Collider, bool)> contacts = new List<(Collider, Collider, bool)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Cast(new Ray(origin, direction), maxDistance, DefaultRaycastLayers).Any();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = Cast(ray, maxDistance, layerMask).FirstOrDefault();
            return hitInfo.collider != null;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Cast(new Ray(origin, direction), maxDistance, DefaultRaycastLayers).ToArray();
        }

        static IEnumerable<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in Colliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                collider.GetBox(out Vector3 min, out Vector3 max);
                float near = float.NegativeInfinity;
                float far = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis), lo = Axis(min, axis), hi = Axis(max, axis);
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o < lo || o > hi)
                        {
                            far = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near >= 0f && near <= maxDistance)
                {
                    hits.Add(new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = collider });
                }
            }
            return hits.OrderBy(h => h.distance);
        }

        static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        static List<Collider> Colliders()
        {
            return GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Collider>().Where(c => c.enabled).ToList();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<Rigidbody>().ToList())
            {
                body.Move(dt);
            }
            List<Collider> colliders = Colliders();
            Vector3[] min = new Vector3[colliders.Count], max = new Vector3[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                colliders[i].GetBox(out min[i], out max[i]);
            }
            List<(Collider, Collider, bool)> now = new List<(Collider, Collider, bool)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    bool overlap = min[i].x <= max[j].x && min[j].x <= max[i].x && min[i].y <= max[j].y && min[j].y <= max[i].y
                        && min[i].z <= max[j].z && min[j].z <= max[i].z;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool moving = (bodyA != null && !bodyA.isKinematic) || (bodyB != null && !bodyB.isKinematic);
                    // Overlapping boxes are only reported, never pushed apart, and a trigger pair
                    // counts here even when neither side has a Rigidbody, whereas Unity resolves
                    // collisions and needs a Rigidbody or CharacterController on one side for
                    // trigger messages.
                    if (overlap && a.gameObject != b.gameObject && (bodyA == null || bodyA != bodyB) && (trigger || moving))
                    {
                        now.Add((a, b, trigger));
                    }
                }
            }
            foreach ((Collider a, Collider b, bool trigger) in contacts.Where(c => !Touching(now, c.Item1, c.Item2)))
            {
                // Only triggers get an exit message here and no Stay message is ever sent, while
                // Unity also sends OnCollisionExit and sends OnTriggerStay and OnCollisionStay on
                // each physics step.
                if (trigger && a.Live && b.Live)
                {
                    Notify(a, "OnTriggerExit", b);
                    Notify(b, "OnTriggerExit", a);
                }
            }
            List<(Collider, Collider, bool)> previous = contacts;
            contacts = now;
            foreach ((Collider a, Collider b, bool trigger) in now.Where(c => !Touching(previous, c.Item1, c.Item2)))
            {
                if (a.Live && b.Live)
                {
                    Notify(a, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision(b));
                    Notify(b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision(a));
                }
            }
        }

        static bool Touching(List<(Collider, Collider, bool)> pairs, Collider a, Collider b)
        {
            return pairs.Any(p => (ReferenceEquals(p.Item1, a) && ReferenceEquals(p.Item2, b)) || (ReferenceEquals(p.Item1, b) && ReferenceEquals(p.Item2, a)));
        }

        static void Notify(Collider collider, string message, object argument)
        {
            Rigidbody body = collider.attachedRigidbody;
            List<GameObject> targets = new List<GameObject> { collider.gameObject };
            if (body != null && body.gameObject != collider.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (MonoBehaviour b in targets.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList())
            {
                if (!b.destroyed)
                {
                    b.Send(message, argument);
                }
            }
        }
    }
}
