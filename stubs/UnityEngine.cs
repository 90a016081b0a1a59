// Stand-in for the game engine's scripting API: only the members that the scripts in src/ call,
// kept plain. Vector and rotation math hands on to System.Numerics. There is no renderer, physics
// or sound device: the ground is flat at y = 0 and sounds are written as lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        internal N.Quaternion value;

        /// <summary>Degrees; z is applied first, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { value = N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { value = a.value * b.value };
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;

        /// <summary>
        /// Math.Clamp throws ArgumentException when min is greater than max, while Unity's
        /// Mathf.Clamp does not throw.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode
    {
        W,
        S,
        UpArrow,
        DownArrow,
        LeftShift
    }

    /// <summary>Reads the axes, keys and buttons that the host sets.</summary>
    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static HashSet<string> buttons = new HashSet<string>();

        /// <summary>
        /// An axis name that was never set gives 0 here, while Unity throws ArgumentException for
        /// an axis that is not set up in its input settings. GetButton likewise gives false instead
        /// of throwing.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Keeps a position and one rotation; there is no parent hierarchy.</summary>
    public class Transform
    {
        public Vector3 position;
        public Quaternion localRotation = Quaternion.Euler(0, 0, 0);

        /// <summary>
        /// This has only a setter, so reading localEulerAngles, which Unity allows, does not
        /// compile against this stub.
        /// </summary>
        public Vector3 localEulerAngles
        {
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward => TransformDirection(new Vector3(0, 0, 1));

        public Vector3 TransformDirection(Vector3 direction) => N.Vector3.Transform(direction, localRotation.value);

        public void LookAt(Transform target)
        {
            N.Vector3 d = (N.Vector3)target.position - position;
            float pitch = -MathF.Atan2(d.Y, MathF.Sqrt(d.X * d.X + d.Z * d.Z));
            localRotation = Quaternion.Euler(pitch / Mathf.Deg2Rad, MathF.Atan2(d.X, d.Z) / Mathf.Deg2Rad, 0);
        }
    }

    public class GameObject
    {
        public string name;
        /// <summary>
        /// Any string can be set as a tag here, while Unity throws when a tag is not defined in its
        /// tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; } = new Transform();
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        /// <summary>The new object joins the scene that is loaded.</summary>
        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        HashSet<string> invoking = new HashSet<string>();

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invoking.Add(methodName);
            StartCoroutine(Repeat(methodName, time, repeatRate));
        }

        /// <summary>Stops the repeating invokes of that method.</summary>
        public void CancelInvoke(string methodName) => invoking.Remove(methodName);

        /// <summary>Takes the object out of the scene.</summary>
        public static void Destroy(GameObject obj) => Engine.objects.Remove(obj);

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (invoking.Contains(methodName))
            {
                Engine.Call(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class Collider : Component
    {
    }

    /// <summary>Moves over flat ground at y = 0 and is grounded there.</summary>
    public class CharacterController : Collider
    {
        internal HashSet<Collider> touching = new HashSet<Collider>();

        /// <summary>
        /// This is true whenever y is at or below 0, even with no Move. Unity's isGrounded reports
        /// whether the last Move touched ground below.
        /// </summary>
        public bool isGrounded => transform.position.y <= 0;

        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position + motion;
            position.y = MathF.Max(position.y, 0);
            transform.position = position;
        }
    }

    public class Camera : Component
    {
        public static Camera main => Engine.objects.Find(o => o.CompareTag("MainCamera"))?.GetComponent<Camera>();
    }

    /// <summary>Keeps the bools that are set.</summary>
    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class AudioClip
    {
        public string name;
    }

    /// <summary>No sound device: writes the clip's name instead.</summary>
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("(sound) " + clip.name);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene loads at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => Engine.next = sceneName;
    }
}

namespace TMPro
{
    public class TMP_Text
    {
        public string text;
    }
}
