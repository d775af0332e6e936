/*
 * Supplies positions for level 3 balls: random whole-number points from -5 to 4 per axis, and
 * start points from -15 to 14 along x within radius 5 of that axis.
 */
using UnityEngine;
using ObvaTo.Utils;

namespace ObvaTo.Level3 {
    public class BallDistribution : AbstractBallDistribution {

        protected override void Start() {
            this.gameController = this.gameObject.GetComponent<Level3Controller>();
            base.Start();
        }

        /// <summary>
        /// Empty, so this distribution sets no velocity on any ball.
        /// </summary>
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
            Vector3 pos;
            float radius = 5;

            float randomAngle = Mathf.Deg2Rad * Random.Range(0, 360);
            float randomAngley = Mathf.Deg2Rad * Random.Range(0, 360);

            pos.x = Random.Range(-15, 15);
            pos.y = radius * Mathf.Sin(randomAngle) * Mathf.Sin(randomAngley);
            pos.z = radius * Mathf.Cos(randomAngley);
            return pos;
        }
    }
}
