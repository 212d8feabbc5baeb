/*
 * One mailbox entry as carried inside confirm packets: sender, mail type and its value, stack
 * count, message text or string index, and timing fields.
 */
namespace ServerLibrary.Packets
{
	public class MailBoxInfo
	{
		public long MailNO;
		public UserID SenderUserID;
		public string SenderName;
		public RecieveType RecieveType;
		public MailType MailType;
		public int MailTypeValue;
		public int StackCount;
		public int RemainSec;
		public int StringIndex;
		public string Msg;
		public PeriodType PeriodType;
		public long DeleteTime;
		public long RegTime;
	}
}
