/*
 * The game's UI root: the overlay canvas and the screens. SelectedObject is the UI focus, the
 * event system's selected object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Briteto
{
    public class UI : MonoBehaviour
    {
        public static UI Instance { get; private set; }

        public static GameObject SelectedObject
        {
            get { return EventSystem.current.currentSelectedGameObject; }
            set { EventSystem.current.SetSelectedGameObject(value); }
        }

        public Transform canvasOverlay;
        public ScreenMenu ScreenMenu;
        public ScreenHUD ScreenHUD;

        void Awake()
        {
            Instance = this;
        }
    }
}
