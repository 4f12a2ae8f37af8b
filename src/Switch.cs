using UnityEngine;

public class Switch : MonoBehaviour
{
    public Doors Doors;

    /// <summary>
    /// This tracks whether the golem stands on the switch now. It clears on exit, while the doors
    /// stay open.
    /// </summary>
    public bool Pressed;
    bool doorsOpened;

    void OnTriggerEnter(Collider other)
    {
        var golem = other.GetComponent<GolemController>();
        if (golem != null)
        {
            golem.HandleSwitch(this);
        }
    }

    void OnTriggerExit(Collider other)
    {
        var golem = other.GetComponent<GolemController>();
        if (golem != null)
        {
            golem.HandleLeaveSwitch(this);
        }
    }

    public void Press()
    {
        Pressed = true;
        // Doors.Open moves the panels from where they stand, so they are opened the first time only.
        if (doorsOpened)
        {
            return;
        }
        doorsOpened = true;
        AudioController.Instance.PlaySuccess1();
        Doors.Open();
    }

    public void Unpress()
    {
        Pressed = false;
    }
}
