/*
 * Gives a behaviour one instance, reached through Instance. Nothing needs to place it in a scene:
 * the first use makes a game object named after the type to hold it, and makes a new one if that
 * object has been destroyed.
 */
using UnityEngine;

namespace Briteto
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }

                return instance;
            }
        }
    }
}
