// Stand-in for the game's game server: the requests of notices, events, attendance, name change,
// coupon, tutorial, settings and the system menu. The first login of a day takes the next day of
// the account's attendance board (AttendRewards), whose reward comes as a mail.
using System;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleEvents(Connection connection, ServerData.Account account, IPacket packet)
		{
			return false;
		}

		/// <summary>The attendance of the login that the confirm answers.</summary>
		void Attend(ServerData.Account account, AuthorizeConfirmPacket confirm)
		{
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			List<ServerData.AttendReward> days = m_servers.Data.AttendRewards.FindAll(r => r.RewardID == account.AttendRewardID);
			if (days.Count > 0 && account.AttendDate != today)
			{
				account.AttendCount = account.AttendCount % days.Count + 1;
				account.AttendDate = today;
				ServerData.AttendReward reward = days.Find(r => r.Day == account.AttendCount);
				long mailNO = 1;
				foreach (ServerData.Mail mail in account.Mail)
					mailNO = Math.Max(mailNO, mail.MailNO + 1);
				account.Mail.Add(new ServerData.Mail { MailNO = mailNO, Sender = "Attendance", Message = "Day " + account.AttendCount + " of attendance.", MailType = reward.MailType, Value = reward.Value });
				confirm.AttendReward = true;
			}
			confirm.AttendRewardID = account.AttendRewardID;
			confirm.AttendCount = account.AttendCount;
		}
	}
}
