/*
 * Implements the Photon Chat listener callbacks as stubs that only log, while DebugReturn does
 * nothing. It never creates or connects a chat client itself, so these run only for a client given
 * this object as its listener.
 */
using UnityEngine;

public class chatScript : MonoBehaviour,ExitGames.Client.Photon.Chat.IChatClientListener {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void DebugReturn(ExitGames.Client.Photon.DebugLevel level, string message)
	{
		
	}

	public void OnDisconnected()
	{
		print ("On Disconnect");
	}

	public void OnConnected()
	{
		print ("On Disconnect");
	}

	public void OnChatStateChange(ExitGames.Client.Photon.Chat.ChatState state)
	{
		print ("On Disconnect");
	}

	public void OnGetMessages(string channelName, string[] senders, object[] messages)
	{
		print ("On Disconnect");
	}

	public void OnPrivateMessage(string sender, object message, string channelName)
	{
		print ("On Disconnect");
	}

	public void OnSubscribed(string[] channels, bool[] results)
	{
		print ("On Disconnect");
	}

	public void OnUnsubscribed(string[] channels)
	{
		print ("On Disconnect");
	}

	public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
	{
		print ("On Disconnect");
	}
}
