/*
 * Eases a Vector3 from a start value to an end value over a duration through a curve, handing each
 * frame's value to the setter as an object. It waits delay seconds first, plays playCount times
 * from start to end, each ending exactly on the end value, then calls onComplete once. The
 * transitions run as coroutines on the manager, which makes itself on first use.
 */
using System.Collections;
using UnityEngine;

namespace Briteto
{
    public class TransitionManager : Singleton<TransitionManager>
    {
        public static void StartTransition(System.Action<object> setter, Vector3 startValue, Vector3 endValue, float duration, TransitionCurve curve, int playCount, float delay, System.Action onComplete)
        {
            Instance.StartCoroutine(Transition(setter, startValue, endValue, duration, curve, playCount, delay, onComplete));
        }

        private static IEnumerator Transition(System.Action<object> setter, Vector3 startValue, Vector3 endValue, float duration, TransitionCurve curve, int playCount, float delay, System.Action onComplete)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }

            for (int play = 0; play < playCount; play++)
            {
                for (float elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
                {
                    setter(Vector3.Lerp(startValue, endValue, curve.Evaluate(elapsed / duration)));
                    yield return null;
                }

                setter(endValue);
            }

            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
