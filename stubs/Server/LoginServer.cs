// Stand-in for the game's login server: signs in the PC login (the typed name is the access
// token) and sends the client on to the game server with a key. Other platforms' tokens
// can't be checked here, so they are refused. An unknown name has no account yet: the client is
// told that its account name is missing (NameTooShort) and asks for one; a login that brings a
// free name makes the account.
using System;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.LoginServer;
using PlatformID = ServerLibrary.Packets.PlatformID;

namespace StandInServer
{
	public class LoginServer : PacketServer
	{
		public const int MinNameLength = 2;
		public const int MaxNameLength = 12;

		public LoginServer(Servers servers, int port)
			: base(servers, port)
		{
		}

		protected override bool Handle(Connection connection, IPacket packet)
		{
			switch (packet.ID)
			{
				case PacketID.LoginRequest:
					connection.Send(Login((LoginRequestPacket)packet));
					return true;
				case PacketID.NewUserNameCheckRequest:
					NewUserNameCheckConfirmPacket check = new NewUserNameCheckConfirmPacket();
					check.Result = (NewUserNameCheckConfirmPacket.ResultType)CheckName(((NewUserNameCheckRequestPacket)packet).Name);
					connection.Send(check);
					return true;
				case PacketID.IamAlive:
					return true;
			}
			return false;
		}

		LoginConfirmPacket Login(LoginRequestPacket request)
		{
			LoginConfirmPacket confirm = new LoginConfirmPacket();
			confirm.UserID = UserID.Invalid;
			if (request.AccountInfo.PlatformID != PlatformID.PC || string.IsNullOrEmpty(request.AccessToken))
			{
				confirm.Result = LoginConfirmPacket.ResultType.PlatformUnauthorized;
				return confirm;
			}

			ServerData.Account account = m_servers.Data.FindByLoginName(request.AccessToken);
			if (account == null)
			{
				confirm.Result = CheckName(request.Name);
				if (confirm.Result != LoginConfirmPacket.ResultType.OK)
					return confirm;
				account = new ServerData.Account();
				account.LoginName = request.AccessToken;
				account.Name = request.Name;
				account.UserID = NextUserID();
				m_servers.Data.Accounts.Add(account);
				m_servers.Log("LoginServer: new account " + account.Name + " for " + account.LoginName);
			}

			confirm.Result = LoginConfirmPacket.ResultType.OK;
			confirm.UserID = new UserID(account.UserID);
			confirm.UserName = account.Name;
			confirm.GameServerIP = Servers.Host;
			confirm.GameServerPort = (ushort)m_servers.Game.Port;
			confirm.InstantKey = m_servers.IssueKey(account.UserID);
			confirm.PlatformTypeList = new[] { PlatformID.PC };
			confirm.ServerType = LoginConfirmPacket.ServerTypeEnum.Normal;
			return confirm;
		}

		public LoginConfirmPacket.ResultType CheckName(string name)
		{
			if (string.IsNullOrEmpty(name) || name.Length < MinNameLength)
				return LoginConfirmPacket.ResultType.NameTooShort;
			if (name.Length > MaxNameLength)
				return LoginConfirmPacket.ResultType.NameTooLong;
			foreach (char c in name)
			{
				if (!char.IsLetterOrDigit(c))
					return LoginConfirmPacket.ResultType.NameHasInvalidRune;
			}
			if (m_servers.Data.FindByName(name) != null)
				return LoginConfirmPacket.ResultType.NameDuplicated;
			return LoginConfirmPacket.ResultType.OK;
		}

		long NextUserID()
		{
			long id = 1000;
			foreach (ServerData.Account account in m_servers.Data.Accounts)
				id = Math.Max(id, account.UserID);
			return id + 1;
		}
	}
}
