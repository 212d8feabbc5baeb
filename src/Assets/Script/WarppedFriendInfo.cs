/*
 * Wraps a server FriendInfo with ticket-cooldown tracking on two clocks. Update counts the
 * engine's unscaled frame time against RemainSec and, once that runs out, clears RemainSec and
 * IsSend and fires m_ticketButtonStateChange. GetRemainTime reads a wall-clock deadline set at
 * construction.
 */
using UnityEngine;
using ServerLibrary.Packets;
using System;

namespace Assets.Script
{
	public class WarppedFriendInfo
	{
		public FriendInfo m_info;
		public Action m_ticketButtonStateChange;
		
		float m_startTime;
		float m_currentTime;
		public DateTime blockSendTicketUntil;
		
		public WarppedFriendInfo()
		{
		}
		
		public WarppedFriendInfo(FriendInfo info)
		{
			m_startTime = m_currentTime = Engine.Engine.Instance.CurrentTime;
			m_info = info;

			// A zero RemainSec means no cooldown, marked by DateTime.MinValue, so GetRemainTime
			// returns 0.
			if( info.RemainSec != 0 ) {
				blockSendTicketUntil = DateTime.Now.AddSeconds( info.RemainSec );
			} else {
				blockSendTicketUntil = DateTime.MinValue;
			}
		}
		
		public WarppedFriendInfo(RandomFriendInfo info)
		{
			m_startTime = m_currentTime = Engine.Engine.Instance.CurrentTime;
			m_info = new FriendInfo();
			m_info.UserID = info.UserID;
			m_info.UserName = info.UserName;
			m_info.ClassID = info.ClassID;
			m_info.ConnectTime = info.ConnectTime;
			m_info.Level = info.Level;
			m_info.CreatureName = info.CreatureName;
		}
		
		public void Update()
		{
			if(m_info.RemainSec == 0)
				return;
			
			m_currentTime += Engine.Engine.Instance.UnscaledDeltaTime;
			if( m_currentTime - m_startTime >=  m_info.RemainSec )
			{
				m_info.RemainSec = 0;
				m_startTime = m_currentTime = 0;
				m_info.IsSend = false;
				if(m_ticketButtonStateChange != null)
					m_ticketButtonStateChange();
			}
		}
		
		public int GetRemainTime(){
			// Clamped at 0 once the deadline has passed.
			return Mathf.Max( 0, (int)(blockSendTicketUntil - DateTime.Now).TotalSeconds );
		}
	}
}
