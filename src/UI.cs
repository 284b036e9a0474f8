using UnityEngine;

/// <summary>
/// Singleton of the game's interface. It shows short messages that fade out.
/// </summary>
public class UI : SingletonMonoBehavior<UI>
{
    [SerializeField] private GameObject fadingMessagePrefab;
    [SerializeField] private Transform messageContainer;

    public void ShowFadingMessage(string message, FadingMessage.MessageType type)
    {
        FadingMessage fadingMessage = Instantiate(fadingMessagePrefab, messageContainer).GetComponent<FadingMessage>();
        fadingMessage.Init(message, type);
    }
}
