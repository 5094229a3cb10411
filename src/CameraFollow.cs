using UnityEngine;

/// <summary>
/// Keeps the camera at the offset from the player that it had at the start. Scripts turn it off
/// to hold the camera still (death, clear, CameraPauseTrigger), and rewindCamera puts it back at
/// the start view before it is turned on again.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    /// <summary>Who is followed; when empty, the object tagged "Player" is used.</summary>
    public Transform target;

    Vector3 StartPosition;
    Quaternion StartRotation;
    Vector3 Offset;
    bool HasOffset;

    void Awake()
    {
        StartPosition = transform.position;
        StartRotation = transform.rotation;
    }

    /// <summary>
    /// The offset is taken from the start position the first time the player is found, so the
    /// player may be created or tagged after the camera.
    /// </summary>
    bool findTarget()
    {
        if (target == null && GameObject.FindGameObjectWithTag("Player") != null)
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }
        if (target != null && !HasOffset)
        {
            Offset = StartPosition - target.position;
            HasOffset = true;
        }
        return target != null;
    }

    void LateUpdate()
    {
        if (findTarget())
        {
            transform.position = target.position + Offset;
        }
    }

    public void rewindCamera()
    {
        transform.rotation = StartRotation;
        if (findTarget())
        {
            transform.position = target.position + Offset;
        }
        else
        {
            transform.position = StartPosition;
        }
    }
}
