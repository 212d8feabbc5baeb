/*
 * Holds one chat row's sender, message, timestamp and whisper recipient.
 */
using ServerLibrary.Packets;
using UnityEngine;

public class ChatRenderer
{
	public UserID userID;
	public ClassID classID;
	public string userName;
	public string Message;
	public long regDate;
	public string toUserName;
}
