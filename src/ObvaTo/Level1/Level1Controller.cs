using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using ObvaTo.Utils;

namespace ObvaTo.Level1 {
    /// <summary>
    /// Sets the level's factory and distribution before base.Start, which uses them.
    /// </summary>
    public class Level1Controller : GameController {

        // Use this for initialization
        protected void Start() {
            this.sublevelFactory = new Level1SublevelFactory();
            this.ballDistribution = this.gameObject.AddComponent<BallDistribution>();
            base.Start();
        }
    }
}
