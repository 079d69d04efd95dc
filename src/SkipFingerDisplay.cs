/*
 * The display under the overlay canvas that skips a cutscene. Once a press on the screen (mouse
 * button 0, which a touch also gives) has been held for skipTime seconds it calls onSkip, once; a
 * release before then starts the count again.
 */
using UnityEngine;

namespace Briteto
{
    public class SkipFingerDisplay : MonoBehaviour
    {
        private float skipTime;
        private System.Action onSkip;
        private float heldTime;
        private bool skipped;

        public static SkipFingerDisplay Create(Transform parent, float skipTime, System.Action onSkip)
        {
            GameObject display = new GameObject("SkipFingerDisplay", typeof(RectTransform));
            display.transform.SetParent(parent, false);

            SkipFingerDisplay skipDisplay = display.AddComponent<SkipFingerDisplay>();
            skipDisplay.skipTime = skipTime;
            skipDisplay.onSkip = onSkip;

            return skipDisplay;
        }

        void Update()
        {
            heldTime = Input.GetMouseButton(0) ? heldTime + Time.deltaTime : 0f;

            if (!skipped && heldTime >= skipTime)
            {
                skipped = true;
                onSkip();
            }
        }
    }
}
