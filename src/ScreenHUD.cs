/*
 * The in-game HUD. Its zoom button centres the camera on the middle of the current level.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briteto
{
    public class ScreenHUD : MonoBehaviour
    {
        public Button BtnZoom;

        void Start()
        {
            BtnZoom.onClick.AddListener(CenterCamera);
        }

        private void CenterCamera()
        {
            Transform cameraTransform = Camera.main.transform;
            Vector3 middle = FlipperManager.Instance.CurrentLevel.midPosition.transform.position;

            cameraTransform.position = new Vector3(middle.x, middle.y, cameraTransform.position.z);
        }
    }
}
