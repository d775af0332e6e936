/*
 * Sets up level 4 with kinematic mode off and useAttract on, assigning both along with its factory
 * and distribution before base.Start runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using ObvaTo.Utils;

namespace ObvaTo.Level4 {
    public class Level4Controller : GameController {

        // Use this for initialization
        protected void Start() {
            this.sublevelFactory = new Level4SublevelFactory();
            this.ballDistribution = this.gameObject.AddComponent<BallDistribution>();
            useKinematic = false;
            useAttract = true;
            base.Start();
        }
    }
}
