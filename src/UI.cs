/*
 * The game's UI root.
 */
using UnityEngine;

namespace Briteto
{
    public class UI : MonoBehaviour
    {
        public static UI Instance { get; private set; }

        public static GameObject SelectedObject { get; set; }

        public Transform canvasOverlay;
        public ScreenMenu ScreenMenu;
        public ScreenHUD ScreenHUD;
    }
}
