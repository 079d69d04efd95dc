/*
 * A tile that takes an interaction and holds it until EndInteraction.
 */
using UnityEngine;

namespace Briteto
{
    public class InteractTile : BaseTile
    {
        public bool Interacting { get; private set; }

        public override bool StartInteraction(Vector3 position)
        {
            Interacting = true;

            return true;
        }

        public override void EndInteraction(System.Action onEnded)
        {
            Interacting = false;

            base.EndInteraction(onEnded);
        }
    }
}
