using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    public Text infoText;
    public Text tutorialTitle;
    public Text tutorialMessage;
    public Image tutorialIcon;
    public CanvasGroup fadeGroup;
    public float fadeTime = 1f;

    public void ShowInfo(string message)
    {
        infoText.text = message;
    }

    public void ShowTutorial(string title, string message, Sprite icon)
    {
        tutorialTitle.text = title;
        tutorialMessage.text = message;
        tutorialIcon.sprite = icon;
    }

    /// <summary>
    /// Fades the screen to black; callers chain what follows the fade with OnComplete.
    /// </summary>
    public Tween FadeOutScene()
    {
        return fadeGroup.DOFade(1, fadeTime);
    }

    static UI _instance;
    public static UI Instance
    {
        get
        {
            // The UI is cached on first use and needs an active GameController-tagged object. A
            // destroyed cached UI compares equal to null, so after a reload the new scene's UI is
            // looked up.
            if (_instance == null)
            {
                _instance = GameObject.FindGameObjectWithTag("GameController").GetComponentInChildren<UI>();
            }
            return _instance;
        }
    }
}
