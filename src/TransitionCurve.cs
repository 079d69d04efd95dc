/*
 * Maps a transition's progress from 0 to 1 onto an eased value. The ease-in-out curve is
 * t^k / (t^k + (1 - t)^k) for a tangent k: 0 at 0, 0.5 at the middle, 1 at 1, with slope k at the
 * middle, so a larger tangent starts and ends slower and is steeper between.
 */
using UnityEngine;

namespace Briteto
{
    public class TransitionCurve
    {
        private readonly float tangent;

        private TransitionCurve(float tangent)
        {
            this.tangent = tangent;
        }

        public static TransitionCurve GenerateEaseInOutCurve(float tangent)
        {
            return new TransitionCurve(tangent);
        }

        /// <summary>
        /// Progress outside 0 to 1 is clamped.
        /// </summary>
        public float Evaluate(float progress)
        {
            float t = Mathf.Clamp01(progress);
            float rise = Mathf.Pow(t, tangent);

            return rise / (rise + Mathf.Pow(1f - t, tangent));
        }
    }
}
