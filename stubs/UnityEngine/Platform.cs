/*
 * Stand-in for the Unity engine, not Unity's own code: input, screen, the app's data folder and
 * Resources. The host sets the input held in the coming frame with Input.Set (axes by name with a
 * value, buttons by name, the mouse buttons as "Mouse0" and so on, which is also what a touch
 * gives); it is read during that frame and cleared after it. Resources loads the named asset from
 * the Resources folder beside the program, by its file's extension: .prefab (a GameObject with the
 * component types that the file names, one a line), .mat (a Material) or .wav (an AudioClip).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        private static Dictionary<string, float> held = new Dictionary<string, float>();
        private static Dictionary<string, float> heldLastFrame = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            return held.GetValueOrDefault(axisName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return held.GetValueOrDefault(buttonName) != 0f && heldLastFrame.GetValueOrDefault(buttonName) == 0f;
        }

        public static bool GetMouseButton(int button)
        {
            return held.GetValueOrDefault("Mouse" + button) != 0f;
        }

        /// <summary>
        /// No gamepad is plugged into the stand-in; the host's input comes through Set.
        /// </summary>
        public static string[] GetJoystickNames()
        {
            return new string[0];
        }

        public static void Set(string name, float value = 1f)
        {
            held[name] = value;
        }

        internal static void EndFrame()
        {
            heldLastFrame = held;
            held = new Dictionary<string, float>();
        }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        /// <summary>
        /// A folder beside the program unless the host points it elsewhere; it is made when asked
        /// for.
        /// </summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (!loaded.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                string folder = Path.GetDirectoryName(file);
                file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
                asset = file == null ? null : Create(file);
                loaded[path] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest { asset = Load(path), isDone = true };
        }

        private static Object Create(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                case ".prefab":
                    GameObject prefab = new GameObject(name, true);
                    foreach (string typeName in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
                    {
                        prefab.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName.Trim())).First(t => t != null));
                    }
                    return prefab;
                case ".mat":
                    return new Material { name = name };
                case ".wav":
                    return new AudioClip { name = name };
                default:
                    return null;
            }
        }
    }
}
