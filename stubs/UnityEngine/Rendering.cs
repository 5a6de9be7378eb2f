// Stand-in for the Unity engine (not Unity's code): cameras, renderers, materials and rays
// against box colliders. Nothing is rendered: Engine.ScreenText says what the screen shows.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        private bool own;

        public bool enabled = true;
        public Material sharedMaterial;

        // Host: the mesh's extent, for the bounds.
        public Vector3 size = new Vector3(1, 1, 1);

        // As in Unity, the first use makes the renderer its own copy of a shared material.
        public Material material
        {
            get
            {
                if (!own && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    own = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                own = false;
            }
        }

        /// <summary>
        /// In Unity, bounds is the world-space box around the mesh as it is turned, centred on the
        /// mesh. This stub ignores rotation and the parent's scale, and centres the box on the
        /// object's position.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(size, transform.localScale));

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.own = false;
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        // The distance along the ray to where it enters the box, turned and scaled with its object.
        internal float? Hit(Ray ray)
        {
            Quaternion back = Quaternion.Inverse(transform.rotation);
            Vector3 scale = transform.localScale;
            Vector3 o = back * (ray.origin - transform.position), d = back * ray.direction;
            float[] origin = { o.x / scale.x, o.y / scale.y, o.z / scale.z }, dir = { d.x / scale.x, d.y / scale.y, d.z / scale.z };
            float[] lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
            float[] hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i])
                        return null;
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit && enter >= 0 ? enter : (float?)null;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        // The nearest box of an active object in a layer of the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            // Only box colliders are tested here, whereas Unity's raycast also hits sphere,
            // capsule, mesh and other colliders.
            foreach (BoxCollider box in Engine.Live().Where(o => (layerMask & (1 << o.layer)) != 0).SelectMany(o => o.components.OfType<BoxCollider>()))
            {
                float? t = box.Hit(ray);
                if (t <= maxDistance && t < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = box, distance = t.Value, point = ray.origin + ray.direction * t.Value };
            }
            return hitInfo.collider != null;
        }
    }

    // An orthographic camera, looking along its forward axis.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => Engine.Live().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        private Rect Pixels => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);

        private Vector2 HalfView => new Vector2(orthographicSize * Pixels.width / Pixels.height, orthographicSize);

        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(Pixels.x + position.x * Pixels.width, Pixels.y + position.y * Pixels.height, position.z);

        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = (position.x - Pixels.x) / Pixels.width * 2 - 1, ny = (position.y - Pixels.y) / Pixels.height * 2 - 1;
            Vector3 local = new Vector3(nx * HalfView.x, ny * HalfView.y, nearClipPlane);
            return new Ray(transform.position + transform.rotation * local, transform.rotation * Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Pixels.x + (local.x / HalfView.x + 1) / 2 * Pixels.width, Pixels.y + (local.y / HalfView.y + 1) / 2 * Pixels.height, local.z);
        }
    }
}
