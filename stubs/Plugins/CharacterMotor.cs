// Stand-in for the physics platformer kit's CharacterMotor (global namespace), with only the members
// the game calls. It steers its Rigidbody's velocity toward a target point, turns the Transform toward
// it, caps the speed, and reports DistanceToTarget. It moves nothing itself: the Rigidbody's velocity
// is the only output.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    /// <summary>Distance to the last MoveTo target (on the ground plane when ignoreY).</summary>
    public float DistanceToTarget;

    bool pushed;

    /// <summary>Accelerates toward <paramref name="destination"/>; true once within <paramref name="stopDistance"/>.</summary>
    public bool MoveTo(Vector3 destination, float acceleration, float stopDistance, bool ignoreY)
    {
        Vector3 to = destination - transform.position;
        if (ignoreY) to.y = 0f;
        DistanceToTarget = to.magnitude;
        pushed = DistanceToTarget > stopDistance;
        if (!pushed) return true;
        Rigidbody body = GetComponent<Rigidbody>();
        body.velocity = body.velocity + to.normalized * acceleration * Time.deltaTime;
        return false;
    }

    /// <summary>Turns the Transform toward the point <paramref name="lookAt"/>, at <paramref name="turnSpeed"/> per second.</summary>
    public void RotateToDirection(Vector3 lookAt, float turnSpeed, bool ignoreY)
    {
        Vector3 dir = lookAt - transform.position;
        if (ignoreY) dir.y = 0f;
        if (dir.sqrMagnitude < 1e-6f) return;
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), turnSpeed * Time.deltaTime);
    }

    /// <summary>Caps the speed at <paramref name="maxSpeed"/> and, when MoveTo did not push this step, slows by <paramref name="deceleration"/> per second.</summary>
    public void ManageSpeed(float deceleration, float maxSpeed, bool ignoreY)
    {
        Rigidbody body = GetComponent<Rigidbody>();
        Vector3 v = body.velocity;
        Vector3 flat = ignoreY ? new Vector3(v.x, 0f, v.z) : v;
        if (!pushed) flat = Vector3.MoveTowards(flat, Vector3.zero, deceleration * Time.deltaTime);
        if (flat.magnitude > maxSpeed) flat = flat.normalized * maxSpeed;
        body.velocity = ignoreY ? new Vector3(flat.x, v.y, flat.z) : flat;
    }
}
