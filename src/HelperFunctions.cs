/*
 * Small helpers shared by the game's scripts.
 */
using UnityEngine;

namespace Briteto
{
    public static class HelperFunctions
    {
        public static int WrapInt(int value, int min, int max)
        {
            return value;
        }

        public static void DoActionAtEndOfFrame(MonoBehaviour owner, System.Action action)
        {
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
