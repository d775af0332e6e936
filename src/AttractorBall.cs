/*
 * Each physics step, finds all colliders within pullRadius and, for each whose StandardBall color
 * equals this ball's, pushes this ball's own Rigidbody toward that collider. The push scales with
 * distance, so farther matches pull harder. This ball's color is cached once in Start.
 */
using UnityEngine;
using static ObvaTo.Utils.RandomMaterial;

public class AttractorBall : MonoBehaviour {

    private MaterialCode color;

    private MaterialCode colliderColor;

    public float pullRadius = 1f;

    public float pullForce = 50f;

    void Start () {
        color = gameObject.GetComponent<StandardBall>().color;
	}

	void FixedUpdate () {
        Collider[] colliders = Physics.OverlapSphere(transform.position, pullRadius);
        foreach (Collider collider in colliders) {
            colliderColor = collider.gameObject.GetComponent<StandardBall>().color;
            Vector3 force = collider.transform.position - transform.position;
            if (color == colliderColor) {
                gameObject.GetComponent<Rigidbody>().AddForce(force * pullForce * Time.deltaTime);
            }
        }
    }
}
