/*
 * Sets the level 5 factory and adds the level 5 distribution to this GameObject before base.Start
 * runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using ObvaTo.Utils;

namespace ObvaTo.Level5 {
    public class Level5Controller : GameController {

        // Use this for initialization
        protected void Start() {
            this.sublevelFactory = new Level5SublevelFactory();
            this.ballDistribution = this.gameObject.AddComponent<BallDistribution>();
            base.Start();
        }
    }
}
