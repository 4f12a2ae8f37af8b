/*
 * Plays one-shot success clips on Source and looping music on MusicSource, and exposes one shared
 * instance that other scripts use to reach these sources.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public AudioSource Source;
    public AudioSource MusicSource;
    public AudioClip success1Clip;
    public AudioClip success2Clip;

    public void PlaySuccess1()
    {
        Source.PlayOneShot(success1Clip);
    }

    public void PlaySuccess2()
    {
        Source.PlayOneShot(success2Clip);
    }

    public void StartMusic1()
    {
        MusicSource.loop = true;
        MusicSource.Play();
    }


    private static AudioController _instance;
    public static AudioController Instance
    {
        get
        {
            // Looked up under the GameController-tagged object on first use and cached; a
            // destroyed instance compares equal to null, so it is searched for again.
            if (_instance == null)
            {
                _instance = GameObject.FindGameObjectWithTag("GameController").GetComponentInChildren<AudioController>();
            }
            return _instance;
        }
    }
}
