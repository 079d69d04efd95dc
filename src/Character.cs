/*
 * The player character.
 */
using UnityEngine;

namespace Briteto
{
    public class Character : BritetoBehaviour
    {
        public const int STATE_READY = 0;

        public Animator animator;

        public int State { get; private set; }

        public void PlayPokeAnimation()
        {
        }

        public void SetEndDestination(Vector3 destination, bool snapToTile, bool skipAnimations, int maxTilesX, int maxTilesY)
        {
        }
    }
}
