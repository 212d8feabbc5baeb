// Stand-in for the game's game server: the requests of notices, events, attendance, name change,
// coupon, tutorial, settings and the system menu. The first login of a day takes the next day of
// the account's attendance board (AttendRewards), whose reward comes as a mail; a rename scroll
// from the mail renames a character under the login's name rules (the result is the login's
// result code, an ErrorTable index of the client), as a knightage ticket renames the account; a new
// character plays the tutorial, whose guides cleared are recorded; the settings' alarms are kept for
// the account, and they tell the gems it bought.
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
			switch (packet.ID)
			{
				case PacketID.NameChangeRequest:
					connection.Send(ChangeName(account, (NameChangeRequestPacket)packet));
					return true;
				case PacketID.UserNameChangeRequest:
					connection.Send(ChangeUserName(account, (UserNameChangeRequestPacket)packet));
					return true;
				case PacketID.PurchasedGemAmountRequestPacket:
					connection.Send(new PurchasedGemAmountConfirmPacket { Gem = new Gem(account.PurchasedGem) });
					return true;
				case PacketID.AlarmSettingRequest:
					// The settings' alarms, kept for the account.
					AlarmSettingRequestPacket alarms = (AlarmSettingRequestPacket)packet;
					account.SmsAlarm = alarms.SmsAlarmInfo;
					account.PushAlarm = alarms.PushAlarmInfo;
					connection.Send(new AlarmSettingConfirmPacket { Success = true });
					return true;
				case PacketID.TutorialSequenceNotify:
					// The played character's last tutorial guide cleared; nothing is answered.
					account.Characters.Find(c => c.ClassID == account.ClassID).TutorialSequence = ((TutorialSequenceNotifyPacket)packet).TutorialSequence;
					return true;
			}
			return false;
		}

		/// <summary>Renames the account's character of that class with the rename scroll of that mail, which is used up.</summary>
		NameChangeConfirmPacket ChangeName(ServerData.Account account, NameChangeRequestPacket request)
		{
			ServerData.Mail mail = account.Mail.Find(m => m.MailNO == request.MailNO && m.MailType == (int)MailType.NickNameChange);
			ServerData.Character character = account.Characters.Find(c => c.ClassID == request.SelectedClassID.RawValue);
			LoginConfirmPacket.ResultType result = LoginConfirmPacket.ResultType.UnregisteredUser;
			if (mail != null && character != null)
				result = CheckCharacterName(request.ChangedName);
			if (result == LoginConfirmPacket.ResultType.OK)
			{
				character.Name = request.ChangedName;
				account.Mail.Remove(mail);
			}
			NameChangeConfirmPacket confirm = new NameChangeConfirmPacket();
			confirm.Result = (NameChangeConfirmPacket.ResultType)result;
			return confirm;
		}

		/// <summary>Renames the account (knightage) under the login's name rules with the ticket of that mail, which is used up.</summary>
		UserNameChangeConfirmPacket ChangeUserName(ServerData.Account account, UserNameChangeRequestPacket request)
		{
			ServerData.Mail mail = account.Mail.Find(m => m.MailNO == request.MailNO && m.MailType == (int)MailType.UserNameChange);
			LoginConfirmPacket.ResultType result = mail != null ? m_servers.Login.CheckName(request.ChangedName) : LoginConfirmPacket.ResultType.UnregisteredUser;
			if (result == LoginConfirmPacket.ResultType.OK)
			{
				account.Name = request.ChangedName;
				account.Mail.Remove(mail);
			}
			return new UserNameChangeConfirmPacket { Result = (UserNameChangeConfirmPacket.ResultType)result };
		}

		/// <summary>A character's name under the login's name rules, taken by no account nor character (the login's result code).</summary>
		LoginConfirmPacket.ResultType CheckCharacterName(string name)
		{
			LoginConfirmPacket.ResultType result = m_servers.Login.CheckName(name);
			if (result == LoginConfirmPacket.ResultType.OK && m_servers.Data.Accounts.Exists(a => a.Characters.Exists(c => c.Name == name)))
				result = LoginConfirmPacket.ResultType.NameDuplicated;
			return result;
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
