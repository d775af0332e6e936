/*
 * Supplies positions and motion for level 1 balls: random whole-number points in a cube, start
 * points on a sphere of radius 10 around the origin, and a per-ball velocity aimed at the origin.
 * The controller is looked up on the same GameObject, where Level1Controller adds this component.
 */
using UnityEngine;
using ObvaTo.Utils;

namespace ObvaTo.Level1 {
    public class BallDistribution : AbstractBallDistribution {

        protected override void Start() {
            this.gameController = this.gameObject.GetComponent<Level1Controller>();
            base.Start();
        }

        protected override void CalculateForce(int i) {
            Rigidbody rigidbody = this.gameController.gameStructure[i].GetComponent<Rigidbody>();
            Vector3 pos;
            pos.x = -this.gameController.gameStructure[i].transform.position.x;
            pos.y = -this.gameController.gameStructure[i].transform.position.y;
            pos.z = -this.gameController.gameStructure[i].transform.position.z;
            // Velocity is twice the vector to the origin. Example: a ball at (3, 0, -4) gets (-6,
            // 0, 8), a speed of 10.
            rigidbody.velocity = pos * 2;
        }

        protected override Vector3 RandomInitialPosition() {
            Vector3 pos;
            int correctFactor = 10;
            // The integer Random.Range excludes its maximum, so each coordinate is a whole number
            // from -10 to 9.
            pos.x = Random.Range(-correctFactor, correctFactor);
            pos.y = Random.Range(-correctFactor, correctFactor);
            pos.z = Random.Range(-correctFactor, correctFactor);
            return pos;
        }

        protected override Vector3 CalculateStartPosition() {
            Vector3 pos;
            float radius = 10;

            // Whole degrees converted to radians.
            float randomAngle = Mathf.Deg2Rad * Random.Range(0, 360);
            float randomAngley = Mathf.Deg2Rad * Random.Range(0, 360);

            // Example: angles of 90 and 90 degrees give (0, 10, 0).
            pos.x = radius * Mathf.Cos(randomAngle) * Mathf.Sin(randomAngley);
            pos.y = radius * Mathf.Sin(randomAngle) * Mathf.Sin(randomAngley);
            pos.z = radius * Mathf.Cos(randomAngley);
            return pos;
        }
    }
}
