/*
 * Eases a value from a start to an end over a duration, calling a setter each frame.
 */
using UnityEngine;

namespace Briteto
{
    public class TransitionManager : MonoBehaviour
    {
        public static void StartTransition(System.Action<object> setter, Vector3 startValue, Vector3 endValue, float duration, TransitionCurve curve, int repeatCount, float delay, System.Action onComplete)
        {
        }
    }
}
