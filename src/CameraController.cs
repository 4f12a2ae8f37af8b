/*
 * Follows the player from a fixed rotation, pulling back and shifting toward the golem as the two
 * move apart. Position is smoothed with SmoothDamp while rotation is applied directly, and player
 * and golem are found by tag in Start.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Vector3 rotationEuler;
    public float minDistance = 12f;
    public float maxDistance = 20f;
    public float golemZoomScale = 0.1f;
    public float golemMinPositionZoom = 5f;
    public float golemPositionLerpAmount = 0.2f;
    public float smoothness;

    PlayerController player;
    Transform golemTransform;
    Transform playerTransform;
    Vector3 velocity;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        playerTransform = player.transform;
        golemTransform = GameObject.FindGameObjectWithTag("Golem").transform;
    }

    void Update()
    {
        // The zoom factor grows with the player–golem distance beyond golemMinPositionZoom: with
        // the defaults, 15 units gives (15 - 5) * 0.1 = 1, so the camera sits at maxDistance 20,
        // and 10 units gives 0.5 and a distance of 16.
        var golemDistanceZoom = Mathf.Clamp01((Vector3.Distance(playerTransform.position, golemTransform.position) - golemMinPositionZoom) * golemZoomScale);
        var targetDistance = Mathf.Lerp(minDistance, maxDistance, golemDistanceZoom);

        // The anchor moves at most golemPositionLerpAmount of the way toward the golem, 20% with
        // the defaults at full zoom.
        var anchor = Vector3.Lerp(playerTransform.position, golemTransform.position, golemDistanceZoom * golemPositionLerpAmount);

        // The offset uses the current forward, which is set from rotationEuler only below, so a
        // change to rotationEuler moves the offset one frame later.
        var pos = anchor - transform.forward * targetDistance;
        transform.position = Vector3.SmoothDamp(transform.position, pos, ref velocity, smoothness);
        
        transform.rotation = Quaternion.Euler(TargetRotationEuler());
    }

    Vector3 TargetRotationEuler()
    {
        return rotationEuler;
    }
}
