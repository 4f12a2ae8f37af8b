using UnityEngine;

public class SmashingRock : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        // Colliders without a GolemController, such as the player's, are ignored.
        var golem = other.GetComponent<GolemController>();
        if (golem != null)
        {
            golem.HandleSmashed(this);
        }
    }
}
