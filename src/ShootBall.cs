/*
 * Detects a mouse click or a single-finger tap each frame and fires a ball from the camera toward
 * that screen point. A touch counts as a tap only if no frame moved more than 1.9 pixels on either
 * axis, it never got more than 10 pixels from its start, and no second finger appeared since it
 * began. After a shot, canShoot stays false until the ball gains a parent in a collision or
 * shootingDelay clears justShot. GameController reads canShoot to hold back new balls, and each
 * shot costs one point.
 */
using ObvaTo.Utils;
using UnityEngine;

public class ShootBall : MonoBehaviour
{
    private const string pathPrefabs = "Prefabs/";
    private const float maxDeltaPosition = 1.9f;
    /// <summary>
    /// The ball from the last shot; while it is set and has no parent, no further shots are
    /// allowed.
    /// </summary>
    private GameObject justShot = null;
    private bool strongMovement = false;
    private bool largeAbsMovement = false;
    private bool twoFingerTouch = false;
    private Vector3 startPosition = Vector3.zero;

    //what ball to shoot
    public GameObject ball;

    //the structure of balls
    public GameObject structure = null;

    //wait time between 2 shots
    public float shootingDelay = 0.3f;

    //can you shoot?
    public bool canShoot = false;

    void Update()
    {
        //detect touch or click
        //if so, call the shoot function
        bool fingerUp = false;
        Vector3 fingerPosition = Vector3.zero;
        if (Input.touchCount == 0)
        {
            // With no touches the mouse button is read in the frame it goes down, so a click
            // fires once.
            if (Input.GetButtonDown("Fire1"))
            {
                fingerUp = true;
            }
        }
        else if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                strongMovement = false;
                largeAbsMovement = false;
                // These flags reset only when a new touch begins, so a second finger blocks the
                // tap until the next touch starts.
                startPosition = Input.GetTouch(0).position;
                twoFingerTouch = false;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (!IsMovementMinimal(Input.GetTouch(0).deltaPosition))
                {
                    strongMovement = true;
                }
                if (Vector2.Distance(startPosition, Input.GetTouch(0).position) > 10)
                {
                    largeAbsMovement = true;
                }
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                fingerUp = true;
                fingerPosition = Input.GetTouch(0).position;
            }
        }
        else if (Input.touchCount == 2)
            twoFingerTouch = true;

        if (canShoot)
        {
            if (fingerUp)
            {
                if (!strongMovement && !largeAbsMovement && !twoFingerTouch)
                {
                    // Zero means no touch position was recorded, which is the mouse case, so the
                    // mouse position is used.
                    if (fingerPosition == Vector3.zero)
                    {
                        fingerPosition = Input.mousePosition;
                    }
                    Shoot(fingerPosition);
                    // Fallback timer: if the ball never attaches, justShot is cleared after
                    // shootingDelay seconds.
                    Invoke("UnsetJustShot", shootingDelay);
                }
            }
        }
        if (justShot != null)
        {
            // The ball has joined the structure, so shooting resumes and the pending fallback is
            // cancelled.
            if (justShot.GetComponent<StandardBall>().getParent() != null)
            {
                canShoot = true;
                justShot = null;
                CancelInvoke("UnsetJustShot");
            }
            else
            {
                canShoot = false;
            }
        }
        else
        {
            // canShoot is updated after the shot check, so a change takes effect on the next
            // frame.
            canShoot = true;
        }
    }

    private bool IsMovementMinimal(Vector2 deltaPosition)
    {
        float deltaX = Mathf.Abs(deltaPosition.x);
        float deltaY = Mathf.Abs(deltaPosition.y);
        // Movement is minimal when neither axis exceeds 1.9 pixels. For example, a delta of (1.5,
        // 2.0) is not minimal.
        if (deltaX > maxDeltaPosition || deltaY > maxDeltaPosition)
        {
            return false;
        }
        return true;
    }

    void Shoot(Vector3 target)
    {
        Ray rayTmp = Camera.main.ScreenPointToRay(target);
        // dir is not normalised and becomes dir*10 as a velocity change, so the ball's speed grows
        // with the distance from this transform to the point 2 units along the ray.
        Vector3 dir = rayTmp.GetPoint(2.0f) - transform.position;

        //create a tmpball that contains our ball prefab
        GameObject tmpBall = Instantiate(ball, Camera.main.transform.position, transform.rotation);

        //activate the physics
        if (structure.GetComponent<GameController>().useGravity)
        {
            tmpBall.AddComponent<GravityBall>();
        }
        if (structure.GetComponent<GameController>().useAttract)
        {
            tmpBall.AddComponent<AttractorBall>();
        }
        tmpBall.GetComponent<Rigidbody>().AddForce(dir * 10, ForceMode.VelocityChange);

        //change the materials randomly
        RandomMaterial.MaterialCode code = RandomMaterial.GetNextMaterialCode();
        // The material and the colour code come from the same code, so StandardBall's colour
        // matching uses the colour the player sees.
        tmpBall.GetComponent<Renderer>().material = RandomMaterial.GetMaterialByMaterialCode(code);
        tmpBall.GetComponent<StandardBall>().color = code;

        justShot = tmpBall;

        // The controller is found by the scene object name "GameObject", not through the structure
        // field.
        GameController gameController = GameObject.Find("GameObject").GetComponent<GameController>();
        gameController.points.removePoints(1);
    }

    private void UnsetJustShot()
    {
        justShot = null;
    }
}
