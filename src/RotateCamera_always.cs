/*
 * Keeps the camera turning continuously at rotatex and rotatey degrees per second, scaled by frame
 * time, unless the game is paused. A swipe or key press only changes direction, setting one axis
 * to plus or minus 50. Swipes and W, S, A, D also stop the other axis. The values are never reset,
 * so the last choice persists until the next input.
 */
using UnityEngine;
using ObvaTo.Utils;

public class RotateCamera_always : MonoBehaviour {

    private float rotatex = 0;
    private float rotatey = 0;
    private float keyArrowSpeed = 50f;
    private float maxKeyArrowSpeed = 50f;

    void Start() {
        // Both branches give the same start, 50 degrees per second about x, because keyArrowSpeed
        // and maxKeyArrowSpeed are equal.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            rotatex = maxKeyArrowSpeed;
        } else {
            rotatex = keyArrowSpeed;
        }
    }

	void Update () {
        if (UIController.IsGamePaused()) {
            return;
        }
        if (Input.touchCount == 1) {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved) {
                float x, y;

                // Uses this frame's finger movement with the y sign flipped, so a swipe up makes y
                // negative and rotatex -50.
                Vector2 deltaPos = Input.GetTouch(0).deltaPosition;
                y = -deltaPos.y;
                x = deltaPos.x;

                // verticaal geshite
                if (Mathf.Abs(y) > Mathf.Abs(x)) {
                    // Only a strictly dominant direction acts. A movement with equal x and y size,
                    // or no movement at all, leaves both speeds unchanged.
                    if (y < 0) {
                        // naar onder
                        rotatey = 0;
                        rotatex = -maxKeyArrowSpeed;
                    }
                    if (y > 0) {
                        // naar boven
                        rotatey = 0;
                        rotatex = maxKeyArrowSpeed;
                    }
                }

                // horizontale geshite
                if (Mathf.Abs(x) > Mathf.Abs(y)) {
                    // Example: a swipe 10 pixels left and 3 down sets rotatey to -50 and stops
                    // rotation about x.
                    if (x < 0) {
                        // naar links
                        rotatex = 0;
                        rotatey = -maxKeyArrowSpeed;
                    }
                    if (x > 0) {
                        // naar rechts
                        rotatex = 0;
                        rotatey = maxKeyArrowSpeed;
                    }
                }
            }
        }

        if (Application.platform != RuntimePlatform.WebGLPlayer) {
            // upper arrow, horizontal rotation
            if (Input.GetKeyDown(KeyCode.UpArrow)) {
                // Subtract, then correct the result. From 50 it reaches 0 and becomes -50, from 0
                // it becomes -50, and from -50 it drops to -100 and is held at -50. The arrows
                // form one else-if chain, so only one acts per frame, and unlike WASD they keep
                // the other axis turning.
                rotatex -= keyArrowSpeed;
                if (rotatex == 0) {
                    rotatex = -keyArrowSpeed;
                } else if (rotatex < -keyArrowSpeed) {
                    rotatex = -keyArrowSpeed;
                }
            }

            // lower arrow, horizontal rotation
            else if (Input.GetKeyDown(KeyCode.DownArrow)) {
                rotatex += keyArrowSpeed;
                if (rotatex == 0) {
                    rotatex = keyArrowSpeed;
                } else if (rotatex > keyArrowSpeed) {
                    rotatex = keyArrowSpeed;
                }
            }

            // left arrow, vertical rotation
            else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                // Any result below 50 becomes -50, so starting from -50, 0 or 50 the outcome is
                // -50 about y.
                rotatey -= keyArrowSpeed;
                if (rotatey == 0) {
                    rotatey = -keyArrowSpeed;
                } else if (rotatey < keyArrowSpeed) {
                    rotatey = -keyArrowSpeed;
                }
            }

            // right arrow key, vertical rotation
            else if (Input.GetKeyDown(KeyCode.RightArrow)) {
                rotatey += keyArrowSpeed;
                if (rotatey == 0) {
                    rotatey = keyArrowSpeed;
                } else if (rotatey > keyArrowSpeed) {
                    rotatey = keyArrowSpeed;
                }
            }

            // GetKeyDown fires only on the frame the key goes down. This chain is separate from
            // the arrows, so an arrow and a letter pressed in the same frame both apply, the
            // letter last.
            if (Input.GetKeyDown(KeyCode.W)) {
                rotatex -= keyArrowSpeed;
                if (rotatex == 0) {
                    rotatex = -keyArrowSpeed;
                } else if (rotatex < keyArrowSpeed) {
                    rotatex = -keyArrowSpeed;
                }
                rotatey = 0;
            } else if (Input.GetKeyDown(KeyCode.S)) {
                rotatex += keyArrowSpeed;
                if (rotatex == 0) {
                    rotatex = keyArrowSpeed;
                } else if (rotatex > keyArrowSpeed) {
                    rotatex = keyArrowSpeed;
                }
                rotatey = 0;
            } else if (Input.GetKeyDown(KeyCode.A)) {
                rotatey -= keyArrowSpeed;
                if (rotatey == 0) {
                    rotatey = -keyArrowSpeed;
                } else if (rotatey < keyArrowSpeed) {
                    rotatey = -keyArrowSpeed;
                }
                rotatex = 0;
            }else if (Input.GetKeyDown(KeyCode.D)) {
                rotatey += keyArrowSpeed;
                if (rotatey == 0) {
                    rotatey = keyArrowSpeed;
                } else if (rotatey > keyArrowSpeed) {
                    rotatey = keyArrowSpeed;
                }
                rotatex = 0;
            }
        }

        // Example: rotatex 50 at 60 frames per second turns about 0.83 degrees per frame.
        transform.Rotate(rotatex * Time.deltaTime, rotatey * Time.deltaTime, 0);
    }
}
