/*
 * Stand-in for the Unity engine, not Unity's own code: the built-in components the game uses.
 * Nothing is drawn or heard: renderers, particles and audio sources keep the state they are given.
 * The camera is orthographic, looking along +z with no rotation. Physics.Raycast picks among box
 * colliders. The Animator records its state, the time in it (one unit a second) and its parameters;
 * the host may add an animation event to a state, which calls the named method on the object once
 * the state has played that long, as an event in an animation clip does.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        // The joystick buttons start at 350, as in the engine.
        Joystick1Button0 = 350,
        Joystick1Button1,
        Joystick1Button2,
        Joystick1Button3,
        Joystick1Button4,
        Joystick1Button5,
        Joystick1Button6,
        Joystick1Button7
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        /// <summary>
        /// Takes the first enabled camera found; Unity's Camera.main takes only an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

        public Vector3 ScreenToWorldPoint(Vector3 screenPoint)
        {
            float unitsPerPixel = orthographicSize * 2f / Screen.height;
            Vector3 position = transform.position;
            return new Vector3(position.x + (screenPoint.x - Screen.width / 2f) * unitsPerPixel,
                               position.y + (screenPoint.y - Screen.height / 2f) * unitsPerPixel,
                               position.z + screenPoint.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 worldPoint)
        {
            float pixelsPerUnit = Screen.height / (orthographicSize * 2f);
            Vector3 offset = worldPoint - transform.position;
            return new Vector3(Screen.width / 2f + offset.x * pixelsPerUnit, Screen.height / 2f + offset.y * pixelsPerUnit, offset.z);
        }

        public Ray ScreenPointToRay(Vector3 screenPoint)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, nearClipPlane)), Vector3.forward);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        /// <summary>
        /// Gives the shared material itself, so changes reach every renderer using it; Unity's
        /// getter first makes a copy for this renderer.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float spatialBlend;
        public float minDistance = 1f;
        public float maxDistance = 500f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, even with no clip or with a non-looping clip that
            // would have ended; in Unity it turns false when playback ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName, float normalizedTime)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        private readonly List<(string state, float time, string method)> events = new List<(string, float, string)>();
        private string state;
        private float stateTime;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
            stateTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state, stateTime);
        }

        public void SetTrigger(string name)
        {
            // A trigger stays set until ResetTrigger, since no transition consumes it here as one
            // does in Unity.
            parameters[name] = true;
        }

        public void ResetTrigger(string name)
        {
            parameters[name] = false;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.GetValueOrDefault(name);
        }

        /// <summary>
        /// Host side: an animation event in the named state's clip.
        /// </summary>
        public void AddEvent(string stateName, float time, string methodName)
        {
            events.Add((stateName, time, methodName));
        }

        private void Update()
        {
            float before = stateTime;
            stateTime += Time.deltaTime;
            foreach (var animationEvent in events.Where(e => e.state == state && before < e.time && e.time <= stateTime).ToArray())
            {
                gameObject.SendMessage(animationEvent.method);
            }
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled box collider along the ray, its box scaled with the object.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled))
            {
                // The box ignores the object's rotation, unlike Unity, whose box colliders turn
                // with their transform.
                Vector3 center = box.transform.position + Vector3.Scale(box.transform.lossyScale, box.center);
                Vector3 half = Vector3.Scale(box.transform.lossyScale, box.size) / 2f;
                // A ray starting inside a box hits it at distance 0 here; Unity's Raycast does not
                // report colliders the ray starts inside.
                float near = 0f;
                float far = hitInfo.distance;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float low = center[axis] - Math.Abs(half[axis]);
                    float high = center[axis] + Math.Abs(half[axis]);
                    if (Math.Abs(ray.direction[axis]) < 1e-6f)
                    {
                        far = ray.origin[axis] < low || ray.origin[axis] > high ? -1f : far;
                        continue;
                    }
                    float enter = (low - ray.origin[axis]) / ray.direction[axis];
                    float exit = (high - ray.origin[axis]) / ray.direction[axis];
                    near = Math.Max(near, Math.Min(enter, exit));
                    far = Math.Min(far, Math.Max(enter, exit));
                }

                if (near <= far && near < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = box, distance = near };
                }
            }
            return hitInfo.collider;
        }
    }
}
