/*
 * Runs the game. Awake loads the save profiles and makes the first one active, before any Start
 * reads it. Start plays the intro cutscene if the profile has not seen it; when the cutscene ends,
 * or at once without it, the controller cursor is switched on after every Start of that frame has
 * run. The end of the intro marks it played in the profile, which saves it, so the next start goes
 * straight to the game. CalculateGridDirection snaps a stick push to one grid step along its
 * dominant axis.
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
        public ControllerInputCursor ControllerCursor;

        /// <summary>
        /// Left inactive in the scene until it plays.
        /// </summary>
        public FlipperCutscene IntroCutscene;
        public GameState State;

        /// <summary>
        /// While a level's intro plays, the player cannot be sent anywhere.
        /// </summary>
        public bool LevelIntroPlaying { get; set; }

        void Awake()
        {
            Instance = this;

            SaveGameManager.Initialise();
            SaveGameManager.SetActiveProfile(0);
        }

        void Start()
        {
            if (SaveGameManager.Active.GameIntroCutscenePlayed)
            {
                EnableControllerCursor();
            }
            else
            {
                IntroCutscene.gameObject.SetActive(true);
                IntroCutscene.StartCutscene(OnIntroCutsceneEnd, EnableControllerCursor);
            }
        }

        private void OnIntroCutsceneEnd(System.Action onEnd)
        {
            SaveGameManager.Active.GameIntroCutscenePlayed = true;

            onEnd();
        }

        private void EnableControllerCursor()
        {
            HelperFunctions.DoActionAtEndOfFrame(this, () => ControllerCursor.SetControllerCursorActive(true));
        }

        /// <summary>
        /// A push mostly along x gives (±1, 0, 0), otherwise (0, ±1, 0); a tie goes to x.
        /// </summary>
        public static Vector3 CalculateGridDirection(Vector3 direction)
        {
            if (Mathf.Abs(direction.x) >= Mathf.Abs(direction.y))
            {
                return new Vector3(Mathf.Sign(direction.x), 0f, 0f);
            }

            return new Vector3(0f, Mathf.Sign(direction.y), 0f);
        }
    }
}
