/*
 * Stand-in for the Unity engine, not Unity's own code: the player loop and what it drives. Engine
 * is the host's side: RunFrame plays one frame as the engine orders it (Start for new components,
 * Update, coroutines waiting on null, seconds or a load, LateUpdate, coroutines waiting for the end
 * of the frame, then the destroys asked for during the frame), and Reset empties the scene.
 * Messages are called by name, as the engine does; an exception in one is logged and the frame goes
 * on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;

            foreach (Behaviour behaviour in LiveBehaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }

            SendToStarted("Update");
            Resume(c => !(c.waitFor is WaitForEndOfFrame));
            SendToStarted("LateUpdate");
            Resume(c => c.waitFor is WaitForEndOfFrame);

            while (destroyQueue.Count > 0)
            {
                Object[] queued = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in queued)
                {
                    DestroyNow(obj);
                }
            }

            Input.EndFrame();
        }

        /// <summary>
        /// Destroys every object in the scene at once and starts time and input again from zero.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in scene.Where(g => g.transform.parent is null).ToArray())
            {
                DestroyNow(gameObject);
            }
            destroyQueue.Clear();
            coroutines.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            // Twice, so that neither this frame's input nor the last one's is left.
            Input.EndFrame();
            Input.EndFrame();
        }

        internal static IEnumerable<Behaviour> LiveBehaviours()
        {
            return scene.ToArray().SelectMany(g => g.components.ToArray()).OfType<Behaviour>().Where(b => b && b.awoken && b.enabled && b.gameObject.activeInHierarchy);
        }

        private static void SendToStarted(string message)
        {
            foreach (Behaviour behaviour in LiveBehaviours().Where(b => b.started))
            {
                Send(behaviour, message);
            }
        }

        internal static void Send(Component component, string message)
        {
            Type type = component.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }

            // Destroyed components get no more messages, as with the engine.
            if (method != null && component)
            {
                try
                {
                    // A Start written as an IEnumerator only builds its iterator here, so none of
                    // its body runs; Unity runs such a Start as a coroutine.
                    method.Invoke(component, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }

        internal static void Awaken(Component component)
        {
            component.awoken = true;
            Send(component, "Awake");
            if (component is Behaviour behaviour && behaviour.enabled)
            {
                Send(component, "OnEnable");
            }
        }

        /// <summary>
        /// Sends Awake (the first time) and OnEnable, or OnDisable, through a hierarchy that has
        /// just become active or inactive, skipping children that are inactive themselves.
        /// </summary>
        internal static void ActivationChanged(GameObject gameObject, bool nowActive)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                if (nowActive && !component.awoken)
                {
                    Awaken(component);
                }
                else if (component is Behaviour behaviour && behaviour.enabled && component.awoken)
                {
                    Send(component, nowActive ? "OnEnable" : "OnDisable");
                }
            }

            foreach (Transform child in gameObject.transform.children.ToArray().Where(c => c.gameObject.activeSelf))
            {
                ActivationChanged(child.gameObject, nowActive);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }

            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                if (gameObject.activeInHierarchy)
                {
                    ActivationChanged(gameObject, false);
                }
                foreach (Component component in gameObject.components.Where(c => c.awoken).ToArray())
                {
                    Send(component, "OnDestroy");
                }
                gameObject.transform.SetParent(null, false);
                gameObject.components.ForEach(c => c.destroyed = true);
                scene.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                if (component is Behaviour behaviour && behaviour.enabled && component.awoken && component.gameObject.activeInHierarchy)
                {
                    Send(component, "OnDisable");
                }
                if (component.awoken)
                {
                    Send(component, "OnDestroy");
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // The first step runs even when the owner is inactive; Unity logs an error and starts
            // nothing for an inactive object.
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        /// <summary>
        /// A coroutine stops with its owner's destruction or deactivation. One waiting on null or a
        /// load goes on in a later frame than the one it yielded in.
        /// </summary>
        private static void Resume(Func<Coroutine, bool> phase)
        {
            foreach (Coroutine coroutine in coroutines.ToArray().Where(phase))
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.waitFor is WaitForSeconds wait ? Time.time >= coroutine.resumeTime
                         : coroutine.waitFor is WaitForEndOfFrame || (coroutine.yieldFrame < Time.frameCount && (!(coroutine.waitFor is AsyncOperation load) || load.isDone)))
                {
                    // Any other yielded value, a Coroutine or IEnumerator included, goes on a
                    // frame later here; Unity waits until a yielded Coroutine or IEnumerator
                    // finishes.
                    Step(coroutine);
                }
            }
        }

        private static void Step(Coroutine coroutine)
        {
            bool running;
            try
            {
                running = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                running = false;
            }

            if (!running)
            {
                coroutines.Remove(coroutine);
                return;
            }

            coroutine.waitFor = coroutine.routine.Current;
            coroutine.yieldFrame = Time.frameCount;
            if (coroutine.waitFor is WaitForSeconds wait)
            {
                coroutine.resumeTime = Time.time + wait.seconds;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object waitFor;
        internal int yieldFrame;
        internal float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }
}
