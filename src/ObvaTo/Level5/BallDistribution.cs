/*
 * Supplies positions and motion for level 5 balls in the same way as level 1: random whole-number
 * points from -10 to 9 per axis, start points from an ellipsoid formula, and a velocity toward the
 * origin. It finds Level5Controller on the same GameObject.
 */
using UnityEngine;
using ObvaTo.Utils;

namespace ObvaTo.Level5 {
    public class BallDistribution : AbstractBallDistribution {

        protected override void Start() {
            this.gameController = this.gameObject.GetComponent<Level5Controller>();
            base.Start();
        }

        protected override void CalculateForce(int i) {
            Rigidbody rigidbody = this.gameController.gameStructure[i].GetComponent<Rigidbody>();
            Vector3 pos;
            pos.x = -this.gameController.gameStructure[i].transform.position.x;
            pos.y = -this.gameController.gameStructure[i].transform.position.y;
            pos.z = -this.gameController.gameStructure[i].transform.position.z;
            // Example: a ball at (0, 6, 8) gets velocity (0, -12, -16), a speed of 20, so farther
            // balls return faster.
            rigidbody.velocity = pos * 2;
        }
        protected override Vector3 RandomInitialPosition() {

            Vector3 pos;
            int correctFactor = 10;
            pos.x = Random.Range(-correctFactor, correctFactor);
            pos.y = Random.Range(-correctFactor, correctFactor);
            pos.z = Random.Range(-correctFactor, correctFactor);
            return pos;
        }

        protected override Vector3 CalculateStartPosition() {
            Vector3 pos;
            float a = 10;          //groote as
            float b = 10;          //kleine as

            float randomAngle = Mathf.Deg2Rad * Random.Range(0, 360);
            float randomAngley = Mathf.Deg2Rad * Random.Range(0, 360);

            // With a and b both 10, the ellipsoid is a sphere of radius 10. A different b would
            // stretch or flatten only y.
            pos.x = a * Mathf.Cos(randomAngle) * Mathf.Sin(randomAngley);
            pos.y = b * Mathf.Sin(randomAngle) * Mathf.Sin(randomAngley);
            pos.z = a * Mathf.Cos(randomAngley);
            return pos;
        }
    }
}
