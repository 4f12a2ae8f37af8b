using DG.Tweening;
using UnityEngine;

public class End : MonoBehaviour
{
    public Sprite golemIcon;
    float timer;

    void Start()
    {
        UI.Instance.ShowTutorial("", $"Development ended here. Thanks for playing!", golemIcon);

        // Seconds the end message stays up before the fade.
        this.timer = 5;
    }

    void Update()
    {
        timer -= Time.deltaTime;
        // Nothing clears the timer, so every later frame starts another fade.
        if (timer < 0)
        {
            UI.Instance.FadeOutScene().OnComplete(() => 
            {
                Application.Quit();
            });
        }
    }
}
