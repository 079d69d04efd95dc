/*
 * A tile that slides along the level grid.
 */
using UnityEngine;

namespace Briteto
{
    public class MovementTile : BaseTile
    {
        public void MoveTile(Vector3 direction)
        {
        }
    }
}
