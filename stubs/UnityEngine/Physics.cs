// Stand-in of the Unity engine for this project: rigid bodies, sphere colliders and the physics step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, VelocityChange }

    public class Rigidbody : Component
    {
        internal Vector3 force;

        public Vector3 velocity;
        public bool isKinematic;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.VelocityChange)
            {
                velocity += force;
            }
            else
            {
                this.force += force;
            }
        }
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>No gravity, no drag, mass 1.</summary>
    public static class Physics
    {
        internal static readonly HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
        }

        /// <summary>
        /// Only sphere colliders on active objects are seen, and their radius is not scaled by the
        /// transform; Unity handles every collider shape and scales a sphere's radius by the
        /// object's largest absolute scale axis.
        /// </summary>
        static List<SphereCollider> Colliders()
        {
            return Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<SphereCollider>()).Where(c => !c.destroyed).ToList();
        }

        /// <summary>
        /// Moves every non-kinematic body by its forces and velocity, pushes overlapping spheres apart
        /// and sends OnCollisionEnter for each pair that was not touching in the last step.
        /// </summary>
        internal static void Step(float step)
        {
            foreach (var body in Host.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                if (!body.isKinematic)
                {
                    body.velocity += body.force * step;
                    body.position += body.velocity * step;
                }
                body.force = Vector3.zero;
            }

            var colliders = Colliders();
            var centres = colliders.Select(c => c.transform.position).ToArray();
            var movable = colliders.Select(c => c.GetComponent<Rigidbody>() is Rigidbody b && !b.isKinematic).ToArray();
            var entered = new List<(SphereCollider, SphereCollider)>();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (var i = 0; i < colliders.Count; i++)
            {
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    var offset = centres[j] - centres[i];
                    var distance = offset.magnitude;
                    var reach = colliders[i].radius + colliders[j].radius;
                    if ((!movable[i] && !movable[j]) || distance >= reach)
                    {
                        continue;
                    }
                    // Overlaps are solved by moving centres only and velocities stay as they were,
                    // whereas Unity's solver also takes the closing speed out of colliding bodies.
                    var push = (distance > 1e-5f ? offset / distance : new Vector3(0, 1, 0)) * (reach - distance);
                    if (movable[i] && movable[j])
                    {
                        push = push / 2;
                    }
                    if (movable[i])
                    {
                        centres[i] -= push;
                    }
                    if (movable[j])
                    {
                        centres[j] += push;
                    }
                    var pair = (colliders[i], colliders[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair))
                    {
                        entered.Add(pair);
                    }
                }
            }
            for (var i = 0; i < colliders.Count; i++)
            {
                if (movable[i])
                {
                    colliders[i].transform.position = centres[i];
                }
            }
            touching.Clear();
            touching.UnionWith(now);

            foreach (var (a, b) in entered)
            {
                Collide(a.gameObject, b.gameObject);
                Collide(b.gameObject, a.gameObject);
            }
        }

        static void Collide(GameObject self, GameObject other)
        {
            foreach (var script in self.components.OfType<MonoBehaviour>().ToList())
            {
                if (!script.destroyed)
                {
                    Host.Send(script, "OnCollisionEnter", new Collision { gameObject = other });
                }
            }
        }
    }
}
