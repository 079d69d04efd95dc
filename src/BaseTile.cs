/*
 * A tile of the level grid.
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

        public virtual bool StartInteraction(Vector3 position)
        {
            return false;
        }

        public virtual void EndInteraction(System.Action onEnded)
        {
        }
    }
}
