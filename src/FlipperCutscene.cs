/*
 * Plays a named animator state as a cutscene, with a skip display on the overlay canvas.
 * EndCutscene, also given to the skip display as its callback, passes onEndAction to the onEnd
 * delegate and destroys this object; OnDestroy then removes the skip display. Without a prior
 * StartCutscene call, ending only destroys the object.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Briteto
{
    public class FlipperCutscene : MonoBehaviour
    {
        private const float SKIP_TEXT_OFFSET_MAG = 35f;
        public const float CUTSCENE_SKIP_TIME = 0.75f;

        /// <summary>
        /// The handler receives the stored action, so it decides when or whether to run it.
        /// </summary>
        public delegate void OnCutsceneEnd(System.Action onEnd);

        [SerializeField]
        private string cutsceneAnimName = string.Empty;

        private OnCutsceneEnd onEnd;
        private System.Action onEndAction;
        public Animator animator;

        private SkipFingerDisplay skipDisplay;

        public void Awake()
        {
            animator = GetComponent<Animator>();

            skipDisplay = SkipFingerDisplay.Create(UI.Instance.canvasOverlay, CUTSCENE_SKIP_TIME, EndCutscene);
        }

        public void OnDestroy()
        {
            Destroy(skipDisplay.gameObject);
        }

        public void EndCutscene()
        {
            if(onEnd != null)
            {
                onEnd(onEndAction);
            }

            Destroy(gameObject);
        }

        public void StartCutscene(OnCutsceneEnd OnCutsceneEnd, System.Action OnCutsceneEndAction)
        {
            onEnd = OnCutsceneEnd;
            onEndAction = OnCutsceneEndAction;
            animator.Play(cutsceneAnimName);
        }
    }
}
