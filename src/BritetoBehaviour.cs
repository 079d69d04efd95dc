/*
 * Base of the game's behaviours that run through BritetoBehaviourManager's update lists instead of
 * the engine's own Update and LateUpdate.
 */
using UnityEngine;

namespace Briteto
{
    public class BritetoBehaviour : MonoBehaviour
    {
        protected Transform myTransform;

        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual void UpdateScript()
        {
        }

        public virtual void LateUpdateScript()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
