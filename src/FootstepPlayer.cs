/*
 * Target for footstep animation events: plays a random clip chosen by surface and, if dustFx is
 * set, spawns it at the matching foot.
 */
using Ice.Extensions;
using UnityEngine;

public class FootstepPlayer : MonoBehaviour
{
    public int surfaceFlag;
    
    public AudioSource source;
    public AudioClip[] clips;
    public AudioClip[] flag1Clips;

    [Header("FX")]
    public GameObject dustFx;
    public Transform dustFxPositionLeft;
    public Transform dustFxPositionRight;

    public void AnimEventFootstep(int foot)
    {
        // surfaceFlag 1 selects flag1Clips; any other value uses clips.
        var clip = (surfaceFlag == 1 ? flag1Clips : clips).RandomElement();
        source.PlayOneShot(clip);

        if (dustFx != null)
        {
            // foot 0 is the left foot; any other value spawns at the right.
            var pos = foot == 0? dustFxPositionLeft : dustFxPositionRight;
            Instantiate(dustFx, pos.position, Quaternion.identity);
        }
    }
}
