/// <summary>
/// Who is it in the tagging game. A tag goes to every client in the room, this one too, as an event.
/// </summary>
public static class GameLogic
{
    public const byte TagEvent = 1;

    public static int playerWhoIsIt;

    static GameLogic()
    {
        PhotonNetwork.OnEventCall += OnEvent;
    }

    public static void TagPlayer(int playerID)
    {
        PhotonNetwork.RaiseEvent(TagEvent, playerID, true, new RaiseEventOptions() { Receivers = ReceiverGroup.All });
    }

    static void OnEvent(byte eventCode, object content, int senderId)
    {
        if (eventCode == TagEvent)
        {
            playerWhoIsIt = (int)content;
        }
    }
}
