using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public float speed = 4f;

    GolemController golem;

    /// <summary>
    /// The crystal is held out while the offer key is down.
    /// </summary>
    public bool IsOffering => Input.GetKey(KeyCode.E);

    void Start()
    {
        golem = GameObject.FindGameObjectWithTag("Golem").GetComponent<GolemController>();
    }

    void Update()
    {
        var move = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        transform.position += move * speed * Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SendCommand(1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SendCommand(2);
        }
    }

    void SendCommand(int command)
    {
        // Command n is sent only once bond n is reached, or debugLevel stands for it.
        if (Flags.Instance.KnowsCommand(command))
        {
            golem.TryHearingCommand(command);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("RedCrystal"))
        {
            Flags.Instance.HoldingRedCrystal = true;
            Destroy(other.gameObject);
        }
        else if (other.CompareTag("Finish"))
        {
            SceneManager.LoadScene("End");
        }
    }
}
