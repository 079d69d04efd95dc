/*
 * The in-game menu.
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
    }
}
