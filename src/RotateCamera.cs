/*
 * Rotates the camera each frame from one-finger drags or arrow and WASD keys, unless the game is
 * paused. Vertical input turns it about its local x axis and horizontal input about its y axis.
 * Both values are reset after each frame, so rotation happens only while input arrives.
 */
using UnityEngine;
using ObvaTo.Utils;

public class RotateCamera : MonoBehaviour {

    private float startx = 0;
    private float starty = 0;
    private float rotatex = 0;
    private float rotatey = 0;
    private float speed = 3;
    private float keyboardSpeed = 1f;

	void Update () {
        if (UIController.IsGamePaused()) {
            return;
        }
        if (Input.touchCount == 1) {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began) {
                startx = touch.position.x;
                starty = touch.position.y;
            } else if (touch.phase == TouchPhase.Moved) {
                // Both drag directions use 0.5 degrees per pixel moved since the last frame.
                // Example: 20 pixels up gives -10 degrees about x.
                rotatex = -(touch.position.y - starty) * 0.5f;
                rotatey = (touch.position.x - startx) * 0.5f;
                startx = touch.position.x;
                starty = touch.position.y;
            }
        }

        if (Application.platform != RuntimePlatform.WebGLPlayer) {
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) {
                rotatex = keyboardSpeed;
            }

            if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) {
                rotatex = -keyboardSpeed;
            }

            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) {
                rotatey = keyboardSpeed;
            }
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) {
                rotatey = -keyboardSpeed;
            }
        }

        // Keys give one degree per frame, overriding touch values set earlier in the same frame.
        Vector3 pos = new Vector3(rotatex, rotatey, 0);
        transform.Rotate(pos);

        rotatex = 0;
        rotatey = 0;
    }
}
