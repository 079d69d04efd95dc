/*
 * Gives a behaviour one instance, reached through Instance.
 */
using UnityEngine;

namespace Briteto
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }
    }
}
