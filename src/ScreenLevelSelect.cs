/*
 * The level select screen.
 */
using UnityEngine;

namespace Briteto
{
    public class ScreenLevelSelect : MonoBehaviour
    {
        public static bool IsLevelIndexBelowThresholdForAds(FlipperLevelManager.LevelTheme worldTheme, int levelIndex)
        {
            return false;
        }
    }
}
