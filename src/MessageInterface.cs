using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton that shows queued messages in a Text one at a time, each for messageTime seconds.
/// </summary>
public class MessageInterface<T> : SingletonMonoBehavior<T> where T : Component
{
    [SerializeField] private Text messageText;
    [SerializeField] private float messageTime = 3f;

    private Queue<string> messages = new Queue<string>();
    private float hideTime;

    protected override void Awake()
    {
        base.Awake();
        messageText.enabled = false;
    }

    void Update()
    {
        // The text is enabled only while a message shows.
        if (messageText.enabled && Time.time >= hideTime)
        {
            messageText.enabled = false;
        }

        if (!messageText.enabled && messages.Count > 0)
        {
            messageText.text = messages.Dequeue();
            messageText.enabled = true;
            hideTime = Time.time + messageTime;
        }
    }

    public void QueueMessage(string message)
    {
        messages.Enqueue(message);
    }
}
