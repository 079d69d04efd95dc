/*
 * Effects that run on game objects over frames, as coroutines on an owner behaviour. PreciseWobble
 * swings the target's local position and scale about their values at the start: on each axis,
 * amplitude times the sine of the time, at speed cycles a second; the scale swings by that
 * fraction of itself. It runs until the target or the owner is gone.
 */
using System.Collections;
using UnityEngine;

namespace Briteto
{
    public static class FlipperEffectManager
    {
        public static void PreciseWobble(MonoBehaviour owner, GameObject target, Vector3 positionAmplitude, Vector3 positionSpeed, Vector3 scaleAmplitude, Vector3 scaleSpeed)
        {
            owner.StartCoroutine(Wobble(target.transform, positionAmplitude, positionSpeed, scaleAmplitude, scaleSpeed));
        }

        private static IEnumerator Wobble(Transform target, Vector3 positionAmplitude, Vector3 positionSpeed, Vector3 scaleAmplitude, Vector3 scaleSpeed)
        {
            Vector3 basePosition = target.localPosition;
            Vector3 baseScale = target.localScale;

            for (float time = 0f; target; time += Time.deltaTime)
            {
                target.localPosition = basePosition + Wave(positionAmplitude, positionSpeed, time);
                target.localScale = baseScale + Vector3.Scale(baseScale, Wave(scaleAmplitude, scaleSpeed, time));

                yield return null;
            }
        }

        private static Vector3 Wave(Vector3 amplitude, Vector3 speed, float time)
        {
            float turn = 2f * Mathf.PI * time;

            return new Vector3(amplitude.x * Mathf.Sin(turn * speed.x), amplitude.y * Mathf.Sin(turn * speed.y), amplitude.z * Mathf.Sin(turn * speed.z));
        }
    }
}
