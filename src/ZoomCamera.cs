using UnityEngine;
using ObvaTo.Utils;

/// <summary>
/// Zoom changes the field of view rather than moving the camera. The targetFieldOfView is in
/// degrees and is held to the range 20 to 150.
/// </summary>
public class ZoomCamera : MonoBehaviour {
    
    // The target field of view, used for zooming
    private float targetFieldOfView = 60f;

    // The sensitivity of the scrollwheel zooming
    private float sensitivity = 20.0f;


    void Start() {
        int levelNumber = LevelSelectMngr.level;
        int sublevel = LevelSelectMngr.sublevel;
        if (levelNumber == 1 || levelNumber == 5) {
            // From sublevel 26 onward the starting field of view widens with sublevel. For
            // example, sublevel 60 gives magnitude 1 and remainder 9, which adds 4.05 and gives
            // 64.05. For sublevels 1 to 25 magnitude is 0, so the value stays at 60.
            int magnitude = (sublevel - 1) / 25;
            int remainder = (sublevel - 1) % 25;
            targetFieldOfView += remainder * 0.45f * magnitude;
        } else {
            targetFieldOfView = 90;
        }
    }
	
	void Update () {
        if (UIController.IsGamePaused()) {
            return;
        }

        if (Input.touchCount == 2) {
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            // Pinching the fingers apart makes the distance diff negative, which narrows the field
            // of view and zooms in.
            targetFieldOfView += deltaMagnitudeDiff;
        }

        if (Application.platform != RuntimePlatform.WebGLPlayer) {
            // E or Wheel Up, Zoom in
            if (Input.GetKey(KeyCode.E)) {
                targetFieldOfView -= 1;
            }
            // Q or Wheel Down, Zoom out
            else if (Input.GetKey(KeyCode.Q)) {
                targetFieldOfView += 1;
            } else {
                targetFieldOfView -= Input.GetAxis("Mouse ScrollWheel") * sensitivity;
            }
        }
        // The field of view eases toward the target rather than jumping. The lerp factor is
        // deltaTime times 20, so at 60 fps it covers about a third of the gap each frame.
        targetFieldOfView = Mathf.Clamp(targetFieldOfView, 20, 150);
        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, targetFieldOfView, Time.deltaTime * sensitivity);
    }
}
