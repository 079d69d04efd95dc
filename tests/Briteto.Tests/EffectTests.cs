/*
 * Drives effects, transitions and the per-frame update run through whole frames of 0.125 s each
 * and checks where they end up; it also checks the integer wrap and ease-in-out curve helpers
 * directly. Each frame count is the elapsed time divided by that frame length.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Briteto.Tests
{
    public class EffectTests : EngineTest
    {
        [Fact]
        public void EffectMoveEasesThroughItsPointsAndLoopsBack()
        {
            EffectMove effect = new GameObject("mover").AddComponent<EffectMove>();
            effect.movePoints = new[] { new Vector3(2f, 0f, 0f), new Vector3(2f, 2f, 0f) };
            effect.durationBetweenPoints = 0.5f;

            Frames(2);
            // A quarter of the way in time, the eased move has gone far less than a quarter.
            Assert.InRange(effect.transform.localPosition.x, 0.01f, 0.1f);
            // Five frames (0.625 s) in, the mover sits on its first point; each further four
            // frames is 0.5 s, one durationBetweenPoints, taking it to the next point and then
            // back to the first.
            Frames(3);
            Assert.Equal(effect.movePoints[0], effect.transform.localPosition);
            Frames(4);
            Assert.Equal(effect.movePoints[1], effect.transform.localPosition);
            Frames(4);
            Assert.Equal(effect.movePoints[0], effect.transform.localPosition);
        }

        [Fact]
        public void EffectRotationTurnsItsRectTransformAboutZ()
        {
            EffectRotation effect = new GameObject("spinner", typeof(RectTransform)).AddComponent<EffectRotation>();
            effect.rotationSpeed = 90f;

            // Four frames are 0.5 s, so 90 degrees per second gives 45 about z.
            Frames(4);

            Assert.Equal(new Vector3(0f, 0f, 45f), effect.transform.localEulerAngles);
        }

        [Fact]
        public void RotateXYZSpinsByItsSpeedPerSecond()
        {
            RotateXYZ effect = new GameObject("spinner").AddComponent<RotateXYZ>();
            effect.RotationSpeed = new Vector3(8f, 16f, 24f);

            // Half a second at (8, 16, 24) per second gives (4, 8, 12).
            Frames(4);

            Assert.Equal(new Vector3(4f, 8f, 12f), effect.transform.localEulerAngles);
        }

        [Fact]
        public void WrapIntWrapsPastBothEnds()
        {
            // The upper bound is exclusive: 3 in [0, 3) wraps to 0 and -1 wraps to 2.
            Assert.Equal(0, HelperFunctions.WrapInt(3, 0, 3));
            Assert.Equal(2, HelperFunctions.WrapInt(2, 0, 3));
            Assert.Equal(2, HelperFunctions.WrapInt(-1, 0, 3));
            Assert.Equal(5, HelperFunctions.WrapInt(8, 5, 8));
        }

        [Fact]
        public void EaseInOutCurveRunsFromZeroToOneThroughTheMiddle()
        {
            TransitionCurve curve = TransitionCurve.GenerateEaseInOutCurve(3.5f);

            Assert.Equal(0f, curve.Evaluate(0f));
            Assert.Equal(0.5f, curve.Evaluate(0.5f), 5);
            Assert.Equal(1f, curve.Evaluate(1f));
            Assert.True(curve.Evaluate(0.25f) < 0.25f);
        }

        [Fact]
        public void TransitionWaitsItsDelayPlaysItsCountAndCompletesOnce()
        {
            List<Vector3> values = new List<Vector3>();
            int completed = 0;

            // Both 0.25 arguments are two frames, so each of the two plays reports at 0, 0.125 and
            // 0.25 s, and the curve's exact midpoint makes the middle value one half.
            TransitionManager.StartTransition(v => values.Add((Vector3)v), Vector3.zero, Vector3.one, 0.25f, TransitionCurve.GenerateEaseInOutCurve(2f), 2, 0.25f, () => completed++);
            Frames(1);
            Assert.Empty(values);
            Frames(9);

            Assert.Equal(1, completed);
            Assert.Equal(new[] { Vector3.zero, Vector3.one * 0.5f, Vector3.one, Vector3.zero, Vector3.one * 0.5f, Vector3.one }, values);
        }

        [Fact]
        public void BehaviourRemovedDuringTheRunSkipsNoOtherAndCallsNoneTwice()
        {
            // The first counter disables itself in its first update; the other two must still run
            // both frames and the first never again.
            Counter[] counters = Enumerable.Range(0, 3).Select(i => new GameObject("counter").AddComponent<Counter>()).ToArray();
            counters[0].DisableOnUpdate = true;

            Frames(2);

            Assert.Equal(new[] { 1, 2, 2 }, counters.Select(c => c.Calls));
        }

        private class Counter : BritetoBehaviour
        {
            public int Calls;
            public bool DisableOnUpdate;

            public override void UpdateScript()
            {
                Calls++;
                enabled = !DisableOnUpdate;
            }
        }
    }
}
