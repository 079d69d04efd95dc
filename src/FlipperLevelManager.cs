/*
 * Holds a level's tile grid.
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

        public GameObject PropHolder;
        public GameObject midPosition;

        public static BaseTile GetLevelTileAtPosition(Vector2 position, ref BaseTile[,] levelArray)
        {
            return null;
        }

        public static bool IsLevelArrayPositionValid<T>(Vector2 position, ref T[,] levelArray)
        {
            return false;
        }

        public BaseTile WorldPositionToLevelTile(Vector3 worldPosition)
        {
            return null;
        }
    }
}
