/*
 * Sets the level 2 factory and adds the level 2 distribution to this GameObject before base.Start
 * runs.
 */
using UnityEngine;
using ObvaTo.Utils;

namespace ObvaTo.Level2 {
    public class Level2Controller : GameController {

        // Use this for initialization
        protected void Start() {
            this.sublevelFactory = new Level2SublevelFactory();
            this.ballDistribution = this.gameObject.AddComponent<BallDistribution>();
            base.Start();
        }
    }
}
