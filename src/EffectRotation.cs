/*
 * Spins the RectTransform about its z axis by rotationSpeed degrees per second, registered for
 * per-frame updates only while the component is enabled.
 */
using UnityEngine;

namespace Briteto
{
    public class EffectRotation : BritetoBehaviour
    {
        /// <summary>
        /// Degrees per second; a negative value spins the other way.
        /// </summary>
        public float rotationSpeed;

        private RectTransform myRectTrans = null;

        protected override void Awake()
        {
            base.Awake();

            myRectTrans = GetComponent<RectTransform>();
        }

        public override void UpdateScript()
        {
            myRectTrans.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
        }

        protected override void OnEnable()
        {

            BritetoBehaviourManager.AddUpdate(this);

        }

        protected override void OnDisable()
        {

            BritetoBehaviourManager.RemoveUpdate(this);

        }
    }
}
