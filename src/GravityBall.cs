/*
 * Each physics step, moves this ball relative to every collider within pullRadius. It is pushed
 * away from colliders whose StandardBall color pairs against its own, and pulled toward all
 * others, including same-colored ones. The offset vector scales both forces, so farther colliders
 * act more strongly. Its own color is cached in Start, while each neighbor's color is read fresh
 * every step.
 */
using UnityEngine;
using static ObvaTo.Utils.RandomMaterial;

public class GravityBall : MonoBehaviour {

    private MaterialCode color;

    private MaterialCode colliderColor;

    // Pull radius
    public float pullRadius = 2f;

    // Force applied to blocks pulled
    public float pullForce = 10f;

    public float pushForce = 100;

    void Start () {
        color = gameObject.GetComponent<StandardBall>().color;
	}

    void FixedUpdate () {
        Collider[] colliders = Physics.OverlapSphere(transform.position, pullRadius);
        foreach (Collider collider in colliders) {
            Vector3 force = collider.transform.position - transform.position;

            colliderColor = collider.gameObject.GetComponent<StandardBall>().color;
            // The repelling pairs are Red–Blue, Pink–Green, Cyan–Yellow and Black–Cyan, each
            // checked in both orders, so Cyan repels from both Yellow and Black. Example: a Red
            // ball with a Blue neighbor 1 unit away gets 100 times the offset per second, against
            // 10 for a neighbor outside these pairs.
            if (color == MaterialCode.Red && colliderColor == MaterialCode.Blue) {
                gameObject.GetComponent<Rigidbody>().AddForce(-force * pushForce * Time.deltaTime);
            } else if (color == MaterialCode.Blue && colliderColor == MaterialCode.Red) {
                gameObject.GetComponent<Rigidbody>().AddForce(-force * pushForce * Time.deltaTime);
            } else if (color == MaterialCode.Pink && colliderColor == MaterialCode.Green) {
                gameObject.GetComponent<Rigidbody>().AddForce(-force * pushForce * Time.deltaTime);
            } else if (color == MaterialCode.Green && colliderColor == MaterialCode.Pink) {
                gameObject.GetComponent<Rigidbody>().AddForce(-force * pushForce * Time.deltaTime);
            } else if (color == MaterialCode.Cyan && colliderColor == MaterialCode.Yellow) {
                gameObject.GetComponent<Rigidbody>().AddForce(-force * pushForce * Time.deltaTime);
            } else if (color == MaterialCode.Yellow && colliderColor == MaterialCode.Cyan) {
                gameObject.GetComponent<Rigidbody>().AddForce(-force * pushForce * Time.deltaTime);
            } else if (color == MaterialCode.Black && colliderColor == MaterialCode.Cyan) {
                gameObject.GetComponent<Rigidbody>().AddForce(-force * pushForce * Time.deltaTime);
            } else if (color == MaterialCode.Cyan && colliderColor == MaterialCode.Black) {
                gameObject.GetComponent<Rigidbody>().AddForce(-force * pushForce * Time.deltaTime);
            } else {
                // Every color combination not listed above, matching colors included, falls
                // through to a pull toward the collider.
                gameObject.GetComponent<Rigidbody>().AddForce(force * pullForce * Time.deltaTime);
            }
        }
	}
}
