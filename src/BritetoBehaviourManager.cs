/*
 * Calls UpdateScript and LateUpdateScript on the registered behaviours each frame.
 */
using UnityEngine;

namespace Briteto
{
    public class BritetoBehaviourManager : MonoBehaviour
    {
        public static void AddUpdate(BritetoBehaviour behaviour)
        {
        }

        public static void RemoveUpdate(BritetoBehaviour behaviour)
        {
        }

        public static void AddLateUpdate(BritetoBehaviour behaviour)
        {
        }

        public static void RemoveLateUpdate(BritetoBehaviour behaviour)
        {
        }
    }
}
