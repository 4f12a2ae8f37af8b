/*
 * Shows an end message with the golem icon as soon as it starts, then after five seconds fades the
 * scene out and quits the application.
 */
using DG.Tweening;
using UnityEngine;

public class End : MonoBehaviour
{
    public Sprite golemIcon;
    float timer;
    bool triggered;

    void Start()
    {
        UI.Instance.ShowTutorial("", $"Development ended here. Thanks for playing!", golemIcon);

        this.timer = 5;
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0 && !triggered)
        {
            triggered = true;
            UI.Instance.FadeOutScene().OnComplete(() => 
            {
                Application.Quit();
            });
        }
    }
}
