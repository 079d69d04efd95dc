/*
 * Base of the game's behaviours that run through BritetoBehaviourManager's update lists instead of
 * the engine's own Update and LateUpdate. Enabling registers the behaviour for both lists and
 * disabling removes it; a subclass that overrides OnEnable and OnDisable registers itself instead.
 */
using UnityEngine;

namespace Briteto
{
    public class BritetoBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The transform, cached in Awake.
        /// </summary>
        protected Transform myTransform;

        protected virtual void Awake()
        {
            myTransform = transform;
        }

        protected virtual void OnEnable()
        {
            BritetoBehaviourManager.AddUpdate(this);
            BritetoBehaviourManager.AddLateUpdate(this);
        }

        protected virtual void OnDisable()
        {
            BritetoBehaviourManager.RemoveUpdate(this);
            BritetoBehaviourManager.RemoveLateUpdate(this);
        }

        /// <summary>
        /// Called by the manager in its Update while the behaviour is registered.
        /// </summary>
        public virtual void UpdateScript()
        {
        }

        /// <summary>
        /// Called by the manager in its LateUpdate while the behaviour is registered.
        /// </summary>
        public virtual void LateUpdateScript()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
