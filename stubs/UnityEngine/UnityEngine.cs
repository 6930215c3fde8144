// A plain stand-in for the Unity engine, which is not on these machines and is not rebuilt.
// It holds only the members that src/ calls, under Unity's names, and the few that the example
// needs to lay out a scene and read back what happened. It draws nothing and plays no sound:
// sprites are names, an AudioSource counts its starts, an Animator keeps the values it is given,
// and colliders are spheres found by a plain ray test.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        public static void print(object message) => Console.WriteLine(message);
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        // Active only while it and every parent above it are active.
        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    }

    public class Transform
    {
        public readonly GameObject gameObject;
        public Transform parent;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform(GameObject gameObject) => this.gameObject = gameObject;

        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        // Turns in the object's own frame.
        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            rotation = rotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 N => new N.Vector3(x, y, z);

        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    }

    public struct Quaternion
    {
        internal N.Quaternion q;

        public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };

        const float Deg = MathF.PI / 180;

        // Unity's order: z first, then x, then y, which is what yaw-pitch-roll builds.
        public static Quaternion Euler(Vector3 euler) =>
            new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(euler.y * Deg, euler.x * Deg, euler.z * Deg) };

        // Read back from the turned axes: forward gives x and y, right and up give z.
        public Vector3 eulerAngles
        {
            get
            {
                N.Vector3 f = N.Vector3.Transform(N.Vector3.UnitZ, q);
                N.Vector3 r = N.Vector3.Transform(N.Vector3.UnitX, q);
                N.Vector3 u = N.Vector3.Transform(N.Vector3.UnitY, q);
                return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.Y, -1, 1))),
                    Degrees(MathF.Atan2(f.X, f.Z)), Degrees(MathF.Atan2(r.Y, u.Y)));
            }
        }

        static float Degrees(float radians)
        {
            float d = radians / Deg % 360;
            return d < 0 ? d + 360 : d;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
        public static Vector3 operator *(Quaternion a, Vector3 v) => new Vector3(N.Vector3.Transform(v.N, a.q));
    }

    // An orthographic camera that looks along +z from its position.
    public class Camera
    {
        public static Camera main;

        public Vector3 position;
        public int pixelWidth, pixelHeight;
        public float orthographicSize;

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            return new Vector3(position.x + (screen.x - pixelWidth / 2f) * unit,
                position.y + (screen.y - pixelHeight / 2f) * unit, position.z + screen.z);
        }

        public Ray ScreenPointToRay(Vector3 screen) => new Ray(ScreenToWorldPoint(screen), new Vector3(0, 0, 1));
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        // Set by the host for the one frame in which the left button went down.
        public static bool leftButtonDown;

        public static bool GetMouseButtonDown(int button) => button == 0 && leftButtonDown;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = new Vector3(N.Vector3.Normalize(direction.N));
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    // A sphere of the given radius around its object's position.
    public class Collider
    {
        public readonly GameObject gameObject;
        public float radius;

        public Collider(GameObject gameObject, float radius)
        {
            this.gameObject = gameObject;
            this.radius = radius;
            Physics.colliders.Add(this);
        }

        public string name => gameObject.name;
        public string tag => gameObject.tag;
    }

    public static class Physics
    {
        public static readonly List<Collider> colliders = new List<Collider>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (Collider c in colliders)
            {
                if (!c.gameObject.activeInHierarchy) continue;
                N.Vector3 toCentre = c.gameObject.transform.position.N - ray.origin.N;
                float along = N.Vector3.Dot(toCentre, ray.direction.N);
                float square = c.radius * c.radius - (toCentre.LengthSquared() - along * along);
                if (square < 0) continue;
                float distance = along - MathF.Sqrt(square);
                if (distance >= 0 && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);
    }

    public class Sprite
    {
        public string name;
    }

    public class SpriteRenderer
    {
        public Sprite sprite;
        public bool enabled = true;
    }

    public class Animator
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetInteger(string name, int value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0;
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && (bool)v;
        public int GetInteger(string name) => values.TryGetValue(name, out object v) ? (int)v : 0;
    }

    // No sound can be heard here, so each Play is counted as a start.
    public class AudioSource
    {
        public string name;
        public int starts;

        public void Play() => starts++;
    }
}
