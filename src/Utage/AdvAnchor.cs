/*
 * Shifts an object vertically at start so it stays at the top or bottom edge when the camera
 * height differs from the default. Center objects are not moved.
 */
namespace Utage
{
    using UnityEngine;
    using WeldaNex;

    public class AdvAnchor : MonoBehaviour
    {
        public enum Side
        {
            Center,
            Top,
            Bottom,
        }
        public Side side;

        void Start()
        {
            CameraManager cameraManager = CameraManager.GetInstance();
            if (cameraManager != null)
            {
                float height = cameraManager.DefaultHeight;
                // Example: default height 1136, current 960 and 100 pixels per unit give (1136 -
                // 960) / 2 / 100 = 0.88 units. Top moves down 0.88 and Bottom moves up 0.88.
                float edge = (height - cameraManager.CurrentHeight) / 2 / cameraManager.PixelsToUnits;
                switch (side)
                {
                case AdvAnchor.Side.Top:
                    gameObject.transform.MoveLocalPositionY(-edge);
                    break;
                case AdvAnchor.Side.Bottom:
                    gameObject.transform.MoveLocalPositionY(edge);
                    break;
                }
            }
        }
    }
}
