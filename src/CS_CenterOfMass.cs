/*
 * Sets the Rigidbody's centre of mass to a local offset at Start, and draws that point as a debug
 * line and a red gizmo sphere.
 */
using UnityEngine;

public class CS_CenterOfMass : MonoBehaviour {
    public Vector3 center;

    private Rigidbody rb;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>();
        rb.centerOfMass = center;
    }

    void Update()
    {
        // rotation * center turns the local offset into world space; scale is not applied.
        Debug.DrawLine(transform.position, transform.position+transform.rotation*center);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position + transform.rotation * center, 0.1F);
    }
}
