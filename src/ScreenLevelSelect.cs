/*
 * The level select screen. The first levels of each world can be played without watching an
 * advertisement to unlock them.
 */
using UnityEngine;

namespace Briteto
{
    public class ScreenLevelSelect : MonoBehaviour
    {
        /// <summary>
        /// Levels with an index below this need no advertisement, in every world.
        /// </summary>
        public const int LEVEL_INDEX_THRESHOLD_FOR_ADS = 10;

        public static bool IsLevelIndexBelowThresholdForAds(FlipperLevelManager.LevelTheme worldTheme, int levelIndex)
        {
            return levelIndex < LEVEL_INDEX_THRESHOLD_FOR_ADS;
        }
    }
}
