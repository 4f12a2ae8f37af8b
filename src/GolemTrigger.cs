/*
 * Trigger volume that passes itself to the entering golem's HandleGolemTrigger; colliders without
 * a GolemController are ignored, and once Triggered is true it no longer fires.
 */
using UnityEngine;

public class GolemTrigger : MonoBehaviour
{
    public bool TriggerOnce = true;

    public bool ForceEat;
    public float EatDistance;
    public bool ForceFear;
    public bool PlayerFoodOverridesFear;
    public int SetBondLevel;

    public bool Triggered;
    public GolemTrigger DisableOtherTrigger;

    void OnTriggerEnter(Collider other)
    {
        var golem = other.GetComponent<GolemController>();
        if (golem == null)
        {
            return;
        }

        if (Triggered)
        {
            return;
        }

        // Set before the handler runs, and the handler may also set Triggered itself even when
        // TriggerOnce is false.
        if (TriggerOnce)
        {
            Triggered = true;
        }

        golem.HandleGolemTrigger(this);
    }
}
