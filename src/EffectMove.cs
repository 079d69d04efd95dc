/*
 * Moves an object through movePoints in a chain. Each step eases from the current position to the
 * next point over durationBetweenPoints, and MoveToNextPoint passes itself to TransitionManager so
 * that steps link up. Objects with a RectTransform move by anchoredPosition; others move by
 * localPosition.
 */
using UnityEngine;

namespace Briteto
{
    public class EffectMove : BritetoBehaviour
    {
        public Vector3[] movePoints;

        public float durationBetweenPoints = 0.75f;

        public float easeTangent = 3.5f;

        /// <summary>
        /// Starts at -1 so that the first pre-increment gives 0.
        /// </summary>
        private int index = -1;

        private RectTransform myRectTrans = null;

        protected override void Awake()
        {
            base.Awake();

            myRectTrans = GetComponent<RectTransform>();
        }

        protected void Start()
        {
            MoveToNextPoint();
        }

        private void MoveToNextPoint()
        {
            index = HelperFunctions.WrapInt(++index, 0, movePoints.Length);

            if(null != myRectTrans)
            {
                // The start value is anchoredPosition widened to a Vector3. When the setter casts
                // the boxed value back, assigning it to anchoredPosition drops z.
                TransitionManager.StartTransition(delegate (System.Object pos)
                {
                    myRectTrans.anchoredPosition = (Vector3)pos;
                }, myRectTrans.anchoredPosition, movePoints[index], durationBetweenPoints, TransitionCurve.GenerateEaseInOutCurve(easeTangent), 1, 0f, MoveToNextPoint);
            }
            else
            {
                TransitionManager.StartTransition(delegate (System.Object pos)
                {
                    myTransform.localPosition = (Vector3)pos;
                }, myTransform.localPosition, movePoints[index], durationBetweenPoints, TransitionCurve.GenerateEaseInOutCurve(easeTangent), 1, 0f, MoveToNextPoint);
            }
        }

        protected override void OnEnable()
        {
        }

        protected override void OnDisable()
        {
        }
    }
}
