/*
 * Shows Message when it starts. Once DieAfter seconds have passed, it fades the screen out and
 * reloads the active scene by name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoDeath : MonoBehaviour
{
    public string Message;
    public float DieAfter;

    float timer;
    bool triggered;

    void Start()
    {
        timer = DieAfter;
        UI.Instance.ShowInfo(Message);
    }

    void Update()
    {
        timer -= Time.deltaTime;

        // triggered keeps the fade and reload from being started again on later frames while timer
        // stays negative.
        if (timer < 0 && !triggered)
        {
            triggered = true;
            UI.Instance.FadeOutScene().OnComplete(() => 
            {
                var activeScene = SceneManager.GetActiveScene();
                SceneManager.LoadScene(activeScene.name);
            });
        }
    }
}
