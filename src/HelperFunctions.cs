/*
 * Small helpers shared by the game's scripts.
 */
using System.Collections;
using UnityEngine;

namespace Briteto
{
    public static class HelperFunctions
    {
        /// <summary>
        /// Wraps value into min up to but not including max: with min 0 and max 3, 3 gives 0 and
        /// -1 gives 2.
        /// </summary>
        public static int WrapInt(int value, int min, int max)
        {
            int range = max - min;

            return ((value - min) % range + range) % range + min;
        }

        /// <summary>
        /// Runs the action at the end of this frame, after every LateUpdate, as a coroutine on the
        /// owner.
        /// </summary>
        public static void DoActionAtEndOfFrame(MonoBehaviour owner, System.Action action)
        {
            owner.StartCoroutine(ActionAtEndOfFrame(action));
        }

        private static IEnumerator ActionAtEndOfFrame(System.Action action)
        {
            yield return new WaitForEndOfFrame();

            action();
        }

        public static GameObject CreateMeshBetweenTwoPoints(Vector3 start, Vector3 end, float interval, float thickness, string name, ref Material material)
        {
            return null;
        }

        public static GameObject ObjectUnderClick(Vector3 screenPoint)
        {
            return null;
        }
    }
}
