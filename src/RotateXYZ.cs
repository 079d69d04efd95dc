/*
 * Spins its object at a fixed rate in degrees per second on each axis, independent of frame rate.
 */
using UnityEngine;

namespace Briteto
{
    public class RotateXYZ : MonoBehaviour
    {
        public Vector3 RotationSpeed = new Vector3(0, 90, 0);

        void Update()
        {
            transform.Rotate(RotationSpeed * Time.deltaTime);
        }
    }
}
