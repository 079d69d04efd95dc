/*
 * The in-game HUD.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briteto
{
    public class ScreenHUD : MonoBehaviour
    {
        public Button BtnZoom;
    }
}
