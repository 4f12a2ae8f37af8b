/*
 * Opening plays openSound once and slides the left and right panels apart in local X by
 * moveDistance over moveTime, easing in.
 */
using DG.Tweening;
using UnityEngine;

public class Doors : MonoBehaviour
{
    public float moveTime = 2;
    public Transform left;
    public Transform rght;
    public AudioClip openSound;
    public float moveDistance;

    public void Open()
    {
        AudioController.Instance.Source.PlayOneShot(openSound);
        left.DOLocalMoveX(left.localPosition.x + moveDistance, moveTime).SetEase(Ease.InQuad);
        rght.DOLocalMoveX(rght.localPosition.x - moveDistance, moveTime).SetEase(Ease.InQuad);
    }
}
