/// <summary>
/// The message interface of the game's main messages.
/// </summary>
public class DefaultMessageInterface : MessageInterface<DefaultMessageInterface>
{
}
