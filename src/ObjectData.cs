/*
 * Holds an array of Unity objects set in the inspector, with no logic of its own.
 */
using UnityEngine;

namespace Briteto
{
    public class ObjectData : MonoBehaviour
    {
        public Object[] data;
    }
}
