/*
 * Effects that run on game objects over frames.
 */
using UnityEngine;

namespace Briteto
{
    public static class FlipperEffectManager
    {
        public static void PreciseWobble(MonoBehaviour owner, GameObject target, Vector3 positionAmplitude, Vector3 positionSpeed, Vector3 scaleAmplitude, Vector3 scaleSpeed)
        {
        }
    }
}
