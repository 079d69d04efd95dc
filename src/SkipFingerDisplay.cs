/*
 * The display that skips a cutscene when the screen is held.
 */
using UnityEngine;

namespace Briteto
{
    public class SkipFingerDisplay : MonoBehaviour
    {
        public static SkipFingerDisplay Create(Transform parent, float skipTime, System.Action onSkip)
        {
            return null;
        }
    }
}
