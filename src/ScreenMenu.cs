/*
 * The in-game menu, opened and closed with the open menu button. Showing or hiding it switches an
 * active controller cursor on again, which moves the UI focus to a menu button while the menu shows
 * and puts the hand back when it hides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briteto
{
    public class ScreenMenu : MonoBehaviour
    {
        public Button ButtonCutscene;
        public Button ButtonRestoreTransactions;
        public Button ButtonRestart;

        public bool IsMenuVisible { get; private set; }

        void Update()
        {
            if (Input.GetButtonDown(ControllerInputCursor.INPUT_BUTTON_OPEN_MENU))
            {
                SetMenuVisible(!IsMenuVisible);
            }
        }

        public void SetMenuVisible(bool visible)
        {
            IsMenuVisible = visible;

            ControllerInputCursor cursor = FlipperManager.Instance.ControllerCursor;

            if (cursor.Active)
            {
                cursor.SetControllerCursorActive(true);
            }
        }
    }
}
