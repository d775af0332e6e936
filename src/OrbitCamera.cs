/*
 * Moves the camera each frame from one-finger drags or keys, unless the game is paused. Vertical
 * input pitches it about its local x axis, and horizontal input slides it sideways along that
 * axis. Inputs are gathered into rotatex and rotatey, applied once, then reset, so nothing carries
 * over between frames.
 */
using UnityEngine;
using ObvaTo.Utils;

public class OrbitCamera : MonoBehaviour {

    private float startx = 0;
    private float starty = 0;
    private float rotatex = 0;
    private float rotatey = 0;
    private float horizontalClamp = 14;
    private float speed = 7;
    private float transformSpeed = 20;
    private float keyboardSpeedY = 5f;
    private float keyboardSpeedX = 0.5f;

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
                // A vertical drag is scaled by 0.5 into degrees of pitch, a horizontal one by 0.02
                // into distance. Example: a 100-pixel drag right gives rotatey 2, a slide of -2.
                rotatex = -(touch.position.y - starty) * 0.5f;
                rotatey = (touch.position.x - startx) * 0.02f;
                startx = touch.position.x;
                starty = touch.position.y;
            }
        }

        if (Application.platform != RuntimePlatform.WebGLPlayer) {
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) {
                rotatex = keyboardSpeedY;
            }

            if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) {
                rotatex = -keyboardSpeedY;
            }

            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) {
                rotatey = keyboardSpeedX;
            }

            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) {
                rotatey = -keyboardSpeedX;
            }
            // Clamped only outside WebGL, where the key branch runs. Keys assign after touch, so
            // they win in a frame that has both.
            rotatey = Mathf.Clamp(rotatey, -horizontalClamp, horizontalClamp);
        }

        Vector3 posTranslate = new Vector3(-rotatey, 0, 0);
        transform.Translate(posTranslate);

        Vector3 posRotate = new Vector3(rotatex, 0, 0);
        transform.Rotate(posRotate);

        // Zeroing here limits movement to frames that have input.
        rotatex = 0;
        rotatey = 0;
    }
}
