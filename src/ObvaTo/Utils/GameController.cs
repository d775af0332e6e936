/*
 * Holds the game state for one scene: the cluster's ball list, the level settings from a sublevel
 * factory, the score and the end-of-game checks. Start builds the LevelConfig for
 * LevelSelectMngr.sublevel, sets the colour count in RandomMaterial and creates Points. Update
 * declares a loss once the cluster grows past criticalMass, and periodically asks the ball
 * distribution for more balls. LateUpdate declares a win when the cluster is empty.
 * sublevelFactory and ballDistribution must be assigned before they are first used.
 */
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ObvaTo.Interfaces;

namespace ObvaTo.Utils
{
    public class GameController : MonoBehaviour
    {
        public const string pathPrefabs = "Prefabs/";

        public Points points;
        public List<GameObject> gameStructure = new List<GameObject>();
        public float speed = 10f;

        protected SublevelFactoryInterface sublevelFactory;

        public int sublevel;
        public LevelConfig levelConfig;
        public Text scoreText;
        public Text levelText;
        public Text messageGameText;

        public BallDistributionInterface ballDistribution;

        private int timeToNewBalls = 300;

        /// <summary>
        /// Set after a win or loss so that Update and LateUpdate do not report an outcome a second
        /// time.
        /// </summary>
        private bool shownWonOrLost = false;

        public bool useAttract = false;
        public bool useGravity = false;
        public bool useKinematic = true;

        protected void Start()
        {
            if (this.useKinematic)
            {
                // Freezes every ball's rigidbody three seconds after the scene starts.
                this.Invoke("MakeKinematic", 3f);
            }

            this.levelConfig = this.sublevelFactory.CreateSublevel(LevelSelectMngr.sublevel);

            RandomMaterial.SetNumberOfColors(levelConfig.numberOfColors);

            //init points
            this.points = new Points(this, this.levelConfig.startingPoints);
        }

        void Update()
        {
            // The comparison is strictly greater: with criticalMass 40, the loss comes at the 41st
            // ball.
            if (this.gameStructure.Count > this.levelConfig.criticalMass && !this.shownWonOrLost)
            {
                this.userLose();
                this.shownWonOrLost = true;
            }

            if (this.canMakeNewBalls())
            {
                var levelName = SceneManager.GetActiveScene().name;
                // The scene named "level4" never receives periodic new balls.
                if (levelName != "level4")
                {
                    //the ball distribution handles the creation of the new balls
                    this.ballDistribution.AddBalls();
                }
            }

        }

        /// <summary>
        /// Maps the scene name to the number used in the PlayerPrefs progress keys and in
        /// analytics. Any other name gives -1, which would make the key "LevelPos-1".
        /// </summary>
        public static int GetActiveLevel()
        {
            var levelName = SceneManager.GetActiveScene().name;
            if (levelName == "level1")
            {
                return 1;
            }
            else if (levelName == "level2")
            {
                return 2;
            }
            else if (levelName == "level3")
            {
                return 3;
            }
            else if (levelName == "level4")
            {
                return 4;
            }
            else if (levelName == "level5")
            {
                return 5;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Runs after Update()
        /// </summary>
        void LateUpdate()
        {
            // This check runs in LateUpdate, after every Update, so it sees balls removed by the
            // distribution's cleanup in the same frame.
            if (gameStructure.Count == 0 && !this.shownWonOrLost)
            {
                this.userWon();
                this.shownWonOrLost = true;
            }
        }

        public void MakeKinematic()
        {
            foreach (GameObject tmp in this.gameStructure)
            {
                tmp.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public void MakeNonKinematic()
        {
            foreach (GameObject tmp in gameStructure)
            {
                tmp.GetComponent<Rigidbody>().isKinematic = false;
            }
        }

        public void userWon()
        {
            finishLevel("You won!");
            UIController.viewHighScoreObjects(true);
            var levelValue = GetActiveLevel();
            //send event to analytics
            Analytics.CustomEvent("finishGame", new Dictionary<string, object> { { "level", levelValue }, { "sublevel", LevelSelectMngr.sublevel }, { "win", 1 } });

            var currentMaxLevel = PlayerPrefs.GetInt("LevelPos" + levelValue, 1);

            // Unlocks the next sublevel. Winning sublevel 30 stores 31 when the saved value is
            // lower, and winning 125 stores 125, so saved progress never goes down.
            var newMaxLevel = LevelSelectMngr.sublevel + 1;
            if (newMaxLevel > 125)
            {
                newMaxLevel = 125;
            }
            if (currentMaxLevel < newMaxLevel)
                PlayerPrefs.SetInt("LevelPos" + levelValue, newMaxLevel);
        }

        public void userLose()
        {
            finishLevel("You lost!");

            var levelValue = GetActiveLevel();
            //send event to analytics
            Analytics.CustomEvent("finishGame", new Dictionary<string, object> { { "level", levelValue }, { "sublevel", LevelSelectMngr.sublevel }, { "win", 0 } });
        }

        private void finishLevel(string displayText)
        {
            // Acts only while the message text is not active and enabled; once it shows, later
            // calls neither change the text nor toggle pause again.
            if (!this.messageGameText.GetComponent<Text>().isActiveAndEnabled)
            {
                Debug.Log(displayText);
                this.messageGameText.text = displayText;
                UIController.togglePause();
            }
        }

        private bool canMakeNewBalls()
        {
            //don't make new balls when we are still waiting for the current
            if (UIController.IsGamePaused())
            {
                return false;
            }
            // Counts down once per unpaused frame. Any frame in which ShootBall cannot shoot
            // resets the count to 300, so new balls come only after 300 consecutive frames with
            // shooting allowed.
            this.timeToNewBalls--;
            if (!Camera.main.GetComponent<ShootBall>().canShoot)
            {
                this.timeToNewBalls = 300;
            }
            if (this.timeToNewBalls == 0)
            {
                this.timeToNewBalls = 300;
                return true;
            }
            return false;
        }
    }

    public struct LevelConfig
    {
        public int numberOfColors;
        public int startingPoints;
        public int initialAmount;
        public int growthRate;
        public int criticalMass;

        public LevelConfig(int numberOfColors, int startingPoints, int initialAmount, int growthRate, int criticalMass)
        {
            this.numberOfColors = numberOfColors;
            this.startingPoints = startingPoints;
            this.initialAmount = initialAmount;
            this.growthRate = growthRate;
            this.criticalMass = criticalMass;
        }
    }
}
