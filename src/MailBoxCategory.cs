/*
 * Four mailbox categories, from Presents at 0 to Auction at 3.
 */
using UnityEngine;

public enum MailBoxCategory
{
	Presents,
	Gachas,
	Tickets,
	Auction
}
