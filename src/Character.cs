/*
 * The player character. SetEndDestination sends it walking toward a point at walkSpeed, one step a
 * frame; it leaves STATE_READY while it walks and comes back to it on arrival. The destination can
 * keep the character's height (walking along the ground) and be limited to a number of tiles away
 * on each axis.
 */
using UnityEngine;

namespace Briteto
{
    public class Character : BritetoBehaviour
    {
        public const int STATE_READY = 0;
        public const int STATE_WALKING = 1;

        /// <summary>
        /// World units a second.
        /// </summary>
        public float walkSpeed = 4f;

        public Animator animator;

        public int State { get; private set; }

        private Vector3 endDestination;

        protected override void Awake()
        {
            base.Awake();

            animator = GetComponent<Animator>();
        }

        public void PlayPokeAnimation()
        {
            animator.SetTrigger("poke");
        }

        /// <summary>
        /// keepHeight walks to the destination's x only. maxTilesX and maxTilesY limit how many tiles
        /// from the character the walk may end on each axis; a negative limit is no limit.
        /// skipAnimations walks without the walk animation.
        /// </summary>
        public void SetEndDestination(Vector3 destination, bool keepHeight, bool skipAnimations, int maxTilesX, int maxTilesY)
        {
            Vector3 offset = destination - myTransform.position;
            offset.x = LimitToTiles(offset.x, maxTilesX);
            offset.y = keepHeight ? 0f : LimitToTiles(offset.y, maxTilesY);
            offset.z = 0f;

            endDestination = myTransform.position + offset;
            State = STATE_WALKING;
            animator.SetBool("walking", !skipAnimations);
        }

        public override void UpdateScript()
        {
            if (State == STATE_WALKING)
            {
                myTransform.position = Vector3.MoveTowards(myTransform.position, endDestination, walkSpeed * Time.deltaTime);

                if (myTransform.position == endDestination)
                {
                    State = STATE_READY;
                    animator.SetBool("walking", false);
                }
            }
        }

        private static float LimitToTiles(float distance, int maxTiles)
        {
            float limit = maxTiles * FlipperLevelManager.TILE_SIZE;

            return maxTiles < 0 ? distance : Mathf.Clamp(distance, -limit, limit);
        }
    }
}
