/*
 * Holds a level's tile grid and places the props behind it. The tiles stand directly under the
 * level, TILE_SIZE world units apart from the level's origin, and Start reads each one's grid
 * position from where it stands. Once the grid stands, every prop prefab is reset and offered
 * every tile with the level's theme, the grid and a shared grid of spaces still free for props,
 * which starts all true. PropHolder holds the spawned props and midPosition marks the middle of
 * the grid.
 */
using UnityEngine;

namespace Briteto
{
    public class FlipperLevelManager : MonoBehaviour
    {
        public enum LevelTheme
        {
            World_00,
            World_01,
            World_02,
            World_03
        }

        /// <summary>
        /// World units between the centres of neighbouring tiles.
        /// </summary>
        public const float TILE_SIZE = 2f;

        public LevelTheme Theme;

        /// <summary>
        /// Each prefab is offered every tile, in this order, so earlier prefabs claim space first.
        /// </summary>
        public BaseProp[] PropPrefabs = new BaseProp[0];

        public GameObject PropHolder;
        public GameObject midPosition;

        /// <summary>
        /// Tiles by grid position; null where no tile stands.
        /// </summary>
        public BaseTile[,] levelArray;

        void Start()
        {
            BaseTile[] tiles = GetComponentsInChildren<BaseTile>();
            int width = 1;
            int height = 1;

            foreach (BaseTile tile in tiles)
            {
                Vector3 offset = (tile.transform.position - transform.position) / TILE_SIZE;
                tile.TilePosition = new Vector2(Mathf.Round(offset.x), Mathf.Round(offset.y));
                width = Mathf.Max(width, (int)tile.TilePosition.x + 1);
                height = Mathf.Max(height, (int)tile.TilePosition.y + 1);
            }

            levelArray = new BaseTile[width, height];

            foreach (BaseTile tile in tiles)
            {
                levelArray[(int)tile.TilePosition.x, (int)tile.TilePosition.y] = tile;
            }

            PropHolder = new GameObject("PropHolder");
            PropHolder.transform.SetParent(transform, false);
            midPosition = new GameObject("MidPosition");
            midPosition.transform.SetParent(transform, false);
            midPosition.transform.localPosition = new Vector3(width - 1, height - 1, 0f) * (TILE_SIZE / 2f);

            SpawnProps();
        }

        private void SpawnProps()
        {
            bool[,] propsPlaceableArray = new bool[levelArray.GetLength(0), levelArray.GetLength(1)];

            foreach (BaseProp propPrefab in PropPrefabs)
            {
                propPrefab.ResetParameters();
            }

            for (int x = 0; x < propsPlaceableArray.GetLength(0); x++)
            {
                for (int y = 0; y < propsPlaceableArray.GetLength(1); y++)
                {
                    propsPlaceableArray[x, y] = true;
                }
            }

            foreach (BaseTile tile in levelArray)
            {
                if (tile != null)
                {
                    foreach (BaseProp propPrefab in PropPrefabs)
                    {
                        propPrefab.SpawnProp(tile, this, Theme, ref levelArray, ref propsPlaceableArray);
                    }
                }
            }
        }

        /// <summary>
        /// Null for a position outside the grid or an empty cell.
        /// </summary>
        public static BaseTile GetLevelTileAtPosition(Vector2 position, ref BaseTile[,] levelArray)
        {
            return IsLevelArrayPositionValid(position, ref levelArray) ? levelArray[(int)position.x, (int)position.y] : null;
        }

        public static bool IsLevelArrayPositionValid<T>(Vector2 position, ref T[,] levelArray)
        {
            return position.x >= 0f && position.y >= 0f && position.x < levelArray.GetLength(0) && position.y < levelArray.GetLength(1);
        }

        /// <summary>
        /// The tile whose cell holds the point, or null; z is ignored.
        /// </summary>
        public BaseTile WorldPositionToLevelTile(Vector3 worldPosition)
        {
            Vector3 offset = (worldPosition - transform.position) / TILE_SIZE;

            return GetLevelTileAtPosition(new Vector2(Mathf.Round(offset.x), Mathf.Round(offset.y)), ref levelArray);
        }
    }
}
