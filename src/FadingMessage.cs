/*
 * Shows one message, white or red for Negative, then lowers its alpha linearly from 1 to 0 over
 * fadeTime seconds and destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message that fades out over fadeTime seconds and then destroys itself.
/// </summary>
public class FadingMessage : MonoBehaviour
{
    public enum MessageType
    {
        Positive,
        Negative
    }

    [SerializeField] private Text text;
    [SerializeField] private float fadeTime = 2f;

    private float time;

    public void Init(string message, MessageType type)
    {
        text.text = message;
        text.color = type == MessageType.Negative ? Color.red : Color.white;
    }

    void Update()
    {
        time += Time.deltaTime;

        Color color = text.color;
        // With fadeTime 2, alpha is 0.75 at 0.5 seconds; Clamp01 holds it at 0 once time passes
        // fadeTime.
        color.a = Mathf.Clamp01(1 - time / fadeTime);
        text.color = color;

        if (time >= fadeTime)
        {
            Destroy(gameObject);
        }
    }
}
