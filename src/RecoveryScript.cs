/*
 * Gives a small upward push to any colliding body whose position is at or below y -0.2.
 */
using UnityEngine;

public class RecoveryScript : MonoBehaviour {
    float limitY = -0.2f;

    void OnCollisionEnter(Collision c)
    {
        if(c.transform.position.y <= limitY)
        c.rigidbody.AddForce(Vector3.up);
    }
}
