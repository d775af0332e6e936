/*
 * Turns kinematic mode off and gravity on for level 3, setting both along with its factory and
 * distribution before base.Start runs.
 */
using UnityEngine;
using ObvaTo.Utils;

namespace ObvaTo.Level3 {
    public class Level3Controller : GameController {

        // Use this for initialization
        protected void Start() {
            this.sublevelFactory = new Level3SublevelFactory();
            this.ballDistribution = this.gameObject.AddComponent<BallDistribution>();
            useKinematic = false;
            useGravity = true;
            base.Start();
        }
    }
}
