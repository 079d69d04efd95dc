/*
 * A tile of the level grid. TilePosition is its cell, which the level sets when it builds its grid.
 * A plain tile refuses interactions.
 */
using UnityEngine;

namespace Briteto
{
    public class BaseTile : MonoBehaviour
    {
        public enum TileType
        {
            Solid,
            Death,
            End_Point,
            Flip,
            Counter,
            Horizontal,
            Vertical,
            Up,
            Down,
            Left,
            Right,
            MovableStone,
            Bomb,
            Platform,
            Slide,
            Rail,
            ConduitMovable,
            ConduitSource,
            TeleporterEnd,
            PlatformCounter
        }

        public Vector2 TilePosition;
        public TileType Type;

        /// <summary>
        /// Returns whether the tile takes the interaction.
        /// </summary>
        public virtual bool StartInteraction(Vector3 position)
        {
            return false;
        }

        /// <summary>
        /// Calls onEnded, when given, once the interaction has ended.
        /// </summary>
        public virtual void EndInteraction(System.Action onEnded)
        {
            if (onEnded != null)
            {
                onEnded();
            }
        }
    }
}
