/*
 * Builds and maintains the ball cluster held in GameController.gameStructure. On Start it spawns
 * levelConfig.initialAmount balls, with the first one placed kinematic at the origin. Every frame
 * it calls the subclass force hook for each index, then removes balls whose StandardBall.alive is
 * false, awarding one point for each removed ball and passing fresh per-colour counts to
 * RandomMaterial. AddBalls, called from GameController, appends growthRate balls at start
 * positions chosen by the subclass. gameController must be non-null by the time Start runs.
 */
using ObvaTo.Interfaces;
using UnityEngine;

namespace ObvaTo.Utils
{
    public abstract class AbstractBallDistribution : MonoBehaviour, BallDistributionInterface
    {
        protected GameController gameController;

        /// <summary>
        /// Subclass hook, called once per frame for each index into gameStructure before dead balls
        /// are removed.
        /// </summary>
        protected abstract void CalculateForce(int i);

        protected abstract Vector3
            RandomInitialPosition();

        protected abstract Vector3 CalculateStartPosition();

        protected virtual void Start()
        {
            this.CreateBallDistribution();
        }

        protected virtual void Update()
        {
            this.AggregateStructure();
        }

        protected virtual void CreateBallDistribution()
        {
            var position = new Vector3();
            for (var i = 0; i < this.gameController.levelConfig.initialAmount; i++)
            {
                // A random position is drawn even for ball 0; it is then overwritten with the
                // origin.
                position = this.RandomInitialPosition();
                if (i == 0)
                {
                    position = new Vector3(0, 0, 0);
                    // Ball 0 is kinematic, so physics does not move it and the other balls have a
                    // fixed reference.
                    this.CreateBallAddToStructure(position, true, RandomMaterial.GetNextMaterialCode());
                }
                else
                {
                    this.CreateBallAddToStructure(position, false, RandomMaterial.GetNextMaterialCode());
                }
            }
        }

        public virtual void AggregateStructure()
        {
            for (var i = 0; i < this.gameController.gameStructure.Count; i++)
            {
                this.CalculateForce(i);
            }
            // Removal runs after the whole force loop, so every index stays valid while forces are
            // applied.
            this.CleanUpStructure();
        }

        protected virtual void CleanUpStructure()
        {
            // Bool that gets checked to update Material colors which are still active.
            var wasAnythingDeleted = false;

            // Removes all balls which should be destroyed.
            for (var i = 0; i < this.gameController.gameStructure.Count; i++)
            {
                var tmpBall = this.gameController.gameStructure[i];
                if (!tmpBall.GetComponent<StandardBall>().alive)
                {
                    this.gameController.points.addPoints(1);
                    // The ball is removed from the list before DestroyImmediate, so the list never
                    // holds a destroyed object. The i-- step re-checks the element that shifted
                    // into slot i.
                    this.gameController.gameStructure.RemoveAt(i);

                    Object.DestroyImmediate(tmpBall);
                    wasAnythingDeleted = true;
                    i--;
                }
            }

            // Update Material colors for next ball.
            if (wasAnythingDeleted)
            {
                this.UpdateRequiredColors();
            }
        }

        protected virtual void UpdateRequiredColors()
        {
            // One counter per possible colour code. Example: live balls with codes 0, 0 and 2 give
            // counts [2, 0, 1, 0, ...].
            var numberOfColors = new int[RandomMaterial.maximumNumberOfColors];

            // Counts all active balls per color.
            for (var i = 0; i < this.gameController.gameStructure.Count; i++)
            {
                var tmpBall = this.gameController.gameStructure[i].GetComponent<StandardBall>();
                numberOfColors[(int)tmpBall.color]++;
            }

            RandomMaterial.UpdateAvailableColors(numberOfColors);
        }

        public virtual void AddBalls()
        {
            //add a layer of new balls using the growthRate of our current gamelevel
            var position = new Vector3();
            // Each call adds exactly growthRate balls.
            for (var i = 0; i < this.gameController.levelConfig.growthRate; i++)
            {
                position = this.CalculateStartPosition();
                this.CreateBallAddToStructure(position, false, RandomMaterial.GetRandomMaterialCode());

                //activate current kinematic if we have one
                //the children have not enough power to move the kinematic structure
                if (this.gameController.useKinematic)
                {
                    // Because this sits inside the loop, MakeKinematic on GameController is
                    // scheduled one second later once for every new ball.
                    this.gameController.Invoke("MakeKinematic", 1f);
                }
            }
        }

        protected virtual void
            CreateBallAddToStructure(
            Vector3 position,
            bool kinematic,
            RandomMaterial.MaterialCode color)
        {
            // The name is reset because Instantiate appends "(Clone)", and StandardBall's
            // collision code matches on the exact name "standard_ball".
            var ball = Object.Instantiate((GameObject)Resources.Load("Prefabs/standard_ball"));
            ball.name = "standard_ball";
            ball.transform.position = position;
            ball.GetComponent<StandardBall>().setParent(this.gameController);

            //attach the gravity script to it
            if (this.gameController.useGravity)
            {
                ball.AddComponent<GravityBall>();
            }

            // The flag is only written when true, so a non-kinematic ball keeps whatever its
            // prefab sets.
            if (kinematic)
            {
                ball.GetComponent<Rigidbody>().isKinematic = kinematic;
            }

            ball.GetComponent<StandardBall>().color = color;
            ball.GetComponent<Renderer>().material = RandomMaterial.GetMaterialByMaterialCode(color);
            this.gameController.gameStructure.Add(ball);
        }
    }
}
