using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A toast: the text shows, stays a while and fades out, in unscaled time so it also runs while
/// the options screen pauses the game. Messages posted through EventManager show here too.
/// </summary>
[RequireComponent(typeof(Text))]
public class FadeText : MonoBehaviour
{
    [SerializeField]
    private float showTime = 1.5f;
    [SerializeField]
    private float fadeTime = 1f;

    private Text label;
    private float shownAt = float.MinValue;

    public string text
    {
        set
        {
            label.text = value;
            shownAt = Time.unscaledTime;
            Update();
        }
    }

    private void Awake()
    {
        label = GetComponent<Text>();
        Update();
    }

    private void OnEnable()
    {
        EventManager.Instance.OnMessage += ShowMessage;
    }

    private void OnDisable()
    {
        EventManager.Instance.OnMessage -= ShowMessage;
    }

    private void ShowMessage(string msg)
    {
        text = msg;
    }

    private void Update()
    {
        Color color = label.color;
        color.a = Mathf.Clamp01(1 - (Time.unscaledTime - shownAt - showTime) / fadeTime);
        label.color = color;
    }
}
