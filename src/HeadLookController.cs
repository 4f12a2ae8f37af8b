/*
 * Turns a head bone toward LookTarget after the regular updates each frame, limited by angle and
 * smoothed over time. Beyond angleLimit from the root's facing it turns only part of the way. With
 * no target it blends toward whatever rotation the head had before this frame's write.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class HeadLookController : MonoBehaviour
{
    [Header("Bone assignments")] 
    public Transform root;
    public Transform head;
    
    [Header("Settings")]
    public float angleLimit = 50f;

    public float rotationDamping = 3f;

    Quaternion previous;

    public Transform LookTarget { get; set; }

    void Start()
    {
        previous = head.rotation;
    }
    
    void LateUpdate()
    {
        var targetRotation = GetTargetRotation();

        // At the default damping of 3 and 60 frames per second, each frame covers about 5% of the
        // remaining angle.
        var lerpStep = Time.deltaTime * rotationDamping;
        var nextRotation = Quaternion.Slerp(previous, targetRotation, lerpStep);
        // previous keeps this script's own output, so smoothing continues from last frame's result
        // rather than restarting from the pose.
        head.rotation = previous = nextRotation;
    }

    Quaternion GetTargetRotation()
    {
        var neutralRotation = head.rotation;

        if (LookTarget == null)
        {
            return neutralRotation;
        }

        var targetRootFacing = root.forward;

        var targetHeadOffset = LookTarget.position - head.position;
        var targetAngle = Vector3.Angle(targetHeadOffset, targetRootFacing);

        var lookRotation = Quaternion.LookRotation(targetHeadOffset, Vector3.up);

        // For example, a target 100 degrees off the root's facing with a limit of 50 gives a blend
        // of 0.5, halfway from the neutral rotation to the full look.
        if (targetAngle > angleLimit)
        {
            return Quaternion.Slerp(neutralRotation, lookRotation, angleLimit / targetAngle);
        }

        return lookRotation;
    }
}
