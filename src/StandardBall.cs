using ObvaTo.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class StandardBall : MonoBehaviour
{ 
    public bool alive = true;

    //the ball knows his parent (the structure of balls)
    //using this variable we can access these balls on the game structure and move them around
    //due to some color rules we often need to know who are our neighbours and if there are neighbour groups of this color
    private GameController parent;
    private AudioSource popSound;
    private AudioSource bumpSound;
    private string scene;

    public RandomMaterial.MaterialCode color;

    void Start()
    {
        scene = SceneManager.GetActiveScene().name;
        this.popSound = GameObject.Find("Camera_Orbit/PopSound").GetComponent<AudioSource>();
        this.bumpSound = GameObject.Find("Camera_Orbit/BumpSound").GetComponent<AudioSource>();
    }

    /// <summary>
    /// In level3 and level4 balls in the structure are pushed back beyond radius 7 and removed
    /// beyond 10; in other scenes a ball is only destroyed past radius 50.
    /// </summary>
    void Update()
    {
        #region logic for level 3 & 4

        if (scene == "level4" || scene == "level3")
        {
            if (parent != null)
            {
                Vector3 position = transform.position;
                if (position.magnitude > 7f)
                {
                    // Reverses the velocity and scales it by 0.8 so the ball bounces back inward
                    // and loses energy.
                    this.gameObject.GetComponent<Rigidbody>().velocity *= -0.8f;
                }
            }

            if (this.transform.position.magnitude > 10)
            {
                if (parent != null)
                {
                    // Removed from the structure list before destroying, so the list holds no
                    // destroyed objects.
                    parent.gameStructure.Remove(this.gameObject);
                }
                Destroy(this.gameObject);
            }
        }
        else if (this.transform.position.magnitude > 50)
        {
            if (parent != null)
            {
                parent.gameStructure.Remove(this.gameObject);
            }
            Destroy(this.gameObject);
        }

        #endregion
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only a free ball, one with no parent yet, reacts, and only when it hits a ball named
        // standard_ball, which every ball in the structure is called.
        bool shouldCollide = collision.gameObject.name == "standard_ball" && this.parent == null;
        if (shouldCollide)
        {
            Debug.Log("Collided!");
            //Stop the ball right away
            StandardBall otherBall = collision.gameObject.GetComponent<StandardBall>();

            parent = otherBall.getParent();
            //stop the ball.
            this.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);

            //if the structure is using kinematic, add the new ball to the structure and set it to kinematic
            if (parent.useKinematic)
            {
                this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
            // Renaming lets later shots stick to this ball too.
            this.gameObject.name = "standard_ball";
            otherBall.getParent().gameStructure.Add(this.gameObject);
            otherBall.GetComponent<Rigidbody>().isKinematic = true;

            if (parent.useKinematic)
            {
                //current parent can be false, because our otherBall was already kinematic true
                //so we need to activate the parent
                parent.MakeNonKinematic();

                parent.Invoke("MakeKinematic", .5f);
            }

            //check if the color matches, and so on...
            this.checkNearby();
        }
    }

    /// <summary>
    /// Breadth-first search over same-coloured structure balls closer than 1.4 units, starting from
    /// this ball; a group of three or more is marked dead and later removed by the ball
    /// distribution's cleanup.
    /// </summary>
    void checkNearby()
    {
        List<GameObject> allNeighbours = new List<GameObject>();
        List<GameObject> queue = new List<GameObject>();
        Vector3 distance = new Vector3(0f, 0f, 0f);

        queue.Add(this.gameObject);
        GameObject current;
        int iterations = 0;

        while (queue.Count != 0)
        {
            current = queue[0];
            queue.RemoveAt(0);

            foreach (GameObject neighbour in parent.gameStructure)
            {
                if (neighbour != current
                    && !queue.Contains(neighbour)
                    && !allNeighbours.Contains(neighbour)
                    && this.color == neighbour.GetComponent<StandardBall>().color)
                {
                    distance = (current.transform.position - neighbour.transform.position);
                    //what is the shortest distance in our game?
                    //found by try and error in the editor
                    if (distance.magnitude < 1.4)
                    {
                        queue.Add(neighbour);
                    }
                }
            }
            allNeighbours.Add(current);

            iterations++;
            // Caps the search at 2048 steps, which bounds the work per collision.
            if (iterations >= 2048)
            {
                break;
            }
        }

        //if we have an area of nice color, kill the balls!
        if (allNeighbours.Count > 2)
        {
            for (int i = 0; i < allNeighbours.Count; i++)
            {
                var ball = allNeighbours[i];
                // Only flags the balls; the actual destroy and scoring happens in
                // CleanUpStructure.
                ball.GetComponent<StandardBall>().alive = false;
            }
            popSound.Play();
        }
        else
        {
            this.bumpSound.Play();
        }

        allNeighbours.Clear();
        queue.Clear();
    }

    private void MakeKinematic()
    {
        parent.MakeKinematic();
    }

    public GameController getParent()
    {
        return parent;
    }

    public void setParent(GameController parent)
    {
        this.parent = parent;
    }
}
