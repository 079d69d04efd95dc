/*
 * A tile that slides along its level's grid. MoveTile takes a grid step: when that cell is inside
 * the level and empty, the grid and TilePosition move at once and the tile eases there over
 * SLIDE_TIME; calls during the slide are ignored.
 */
using UnityEngine;

namespace Briteto
{
    public class MovementTile : BaseTile
    {
        public const float SLIDE_TIME = 0.25f;

        private bool sliding;

        public void MoveTile(Vector3 direction)
        {
            FlipperLevelManager level = transform.parent.GetComponent<FlipperLevelManager>();
            Vector2 target = TilePosition + (Vector2)direction;

            if (sliding || !FlipperLevelManager.IsLevelArrayPositionValid(target, ref level.levelArray) || FlipperLevelManager.GetLevelTileAtPosition(target, ref level.levelArray) != null)
            {
                return;
            }

            level.levelArray[(int)TilePosition.x, (int)TilePosition.y] = null;
            level.levelArray[(int)target.x, (int)target.y] = this;
            TilePosition = target;
            sliding = true;

            TransitionManager.StartTransition(delegate (System.Object pos)
            {
                transform.position = (Vector3)pos;
            }, transform.position, transform.position + direction * FlipperLevelManager.TILE_SIZE, SLIDE_TIME, TransitionCurve.GenerateEaseInOutCurve(2f), 1, 0f, () => sliding = false);
        }
    }
}
