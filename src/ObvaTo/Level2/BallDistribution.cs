/*
 * Supplies positions and motion for level 2 balls, which spread along the x axis. Starts fall from
 * -15 to 14 in x and within radius 5 of that axis, and each ball's velocity draws it back toward
 * the axis.
 */
using UnityEngine;
using ObvaTo.Utils;

namespace ObvaTo.Level2 {
    public class BallDistribution : AbstractBallDistribution {

        protected override void Start() {
            this.gameController = this.gameObject.GetComponent<Level2Controller>();
            base.Start();
        }

        protected override void CalculateForce(int i) {
            Rigidbody rigidbody = this.gameController.gameStructure[i].GetComponent<Rigidbody>();
            Vector3 pos;
            // x drifts toward zero at a constant 0.2, while y and z shrink at 1.5 times their
            // distance. Mathf.Sign(0) is 1, so a ball at x 0 still moves at -0.2. Example: (10, 2,
            // -1) gives (-0.2, -3, 1.5).
            pos.x = -(Mathf.Sign(rigidbody.position.x) * 0.2f);
            pos.y = -(rigidbody.position.y * 1.5f);
            pos.z = -(rigidbody.position.z * 1.5f);
            rigidbody.velocity = pos;
        }

        protected override Vector3 RandomInitialPosition() {
            Vector3 pos;
            pos.x = Random.Range(-15, 15);
            pos.y = Random.Range(-3, 3);
            pos.z = Random.Range(-3, 3);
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
