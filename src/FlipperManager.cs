/*
 * Runs the game.
 */
using UnityEngine;

namespace Briteto
{
    public class FlipperManager : MonoBehaviour
    {
        public enum GameState
        {
            INLEVEL,
            LEVELSELECT,
            WORLDSELECT
        }

        public static FlipperManager Instance { get; private set; }

        public Character PlayerCharacter;
        public FlipperLevelManager CurrentLevel;
        public GameState State;

        public bool LevelIntroPlaying { get; set; }

        public static Vector3 CalculateGridDirection(Vector3 direction)
        {
            return direction;
        }
    }
}
