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

        /// <summary>
        /// A new object named name holding a strip mesh in world space from start to end: a pair
        /// of vertices every interval along it (the last pair at end), thickness apart across it
        /// in the x-y plane, two triangles between each pair and the next, drawn with material.
        /// </summary>
        public static GameObject CreateMeshBetweenTwoPoints(Vector3 start, Vector3 end, float interval, float thickness, string name, ref Material material)
        {
            Vector3 direction = (end - start).normalized;
            Vector3 side = new Vector3(direction.y, -direction.x, 0f) * (thickness / 2f);
            int segments = Mathf.Max(1, Mathf.CeilToInt((end - start).magnitude / interval));
            Vector3[] vertices = new Vector3[(segments + 1) * 2];
            int[] triangles = new int[segments * 6];

            for (int i = 0; i <= segments; i++)
            {
                Vector3 point = Vector3.MoveTowards(start, end, interval * i);
                vertices[i * 2] = point - side;
                vertices[i * 2 + 1] = point + side;

                if (i < segments)
                {
                    int v = i * 2;
                    new[] { v, v + 2, v + 1, v + 1, v + 2, v + 3 }.CopyTo(triangles, i * 6);
                }
            }

            GameObject meshObject = new GameObject(name);
            meshObject.AddComponent<MeshFilter>().mesh = new Mesh { name = name, vertices = vertices, triangles = triangles };
            meshObject.AddComponent<MeshRenderer>().sharedMaterial = material;

            return meshObject;
        }

        /// <summary>
        /// The object whose collider is nearest under the screen point, seen from the main camera,
        /// or null.
        /// </summary>
        public static GameObject ObjectUnderClick(Vector3 screenPoint)
        {
            RaycastHit hit;

            return Physics.Raycast(Camera.main.ScreenPointToRay(screenPoint), out hit) ? hit.collider.gameObject : null;
        }
    }
}
