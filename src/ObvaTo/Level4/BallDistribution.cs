/*
 * A level 4 distribution that adds no motion of its own. It sets no velocity per ball and places
 * every start position at the origin. Only RandomInitialPosition varies, giving whole numbers from
 * -5 to 4 per axis.
 */
using UnityEngine;
using ObvaTo.Utils;

namespace ObvaTo.Level4 {
    public class BallDistribution : AbstractBallDistribution {

        protected override void Start() {
            this.gameController = this.gameObject.GetComponent<Level4Controller>();
            base.Start();
        }

        protected override void CalculateForce(int i) {
        }

        protected override Vector3 RandomInitialPosition() {
            Vector3 pos;
            int correctFactor = 5;
            pos.x = Random.Range(-correctFactor, correctFactor);
            pos.y = Random.Range(-correctFactor, correctFactor);
            pos.z = Random.Range(-correctFactor, correctFactor);
            return pos;
        }

        protected override Vector3 CalculateStartPosition() {
            return new Vector3(0, 0, 0);
        }

        /// <summary>
        /// Overridden with an empty body, so no balls are added through this method.
        /// </summary>
        public override void AddBalls() {

        }
    }
}
