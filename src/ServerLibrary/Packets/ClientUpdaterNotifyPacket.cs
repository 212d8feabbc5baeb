/*
 * Server notice bundling every kind of change to the player's state. GetRewardInfos reads only the
 * currency arrays and turns their positive amounts into rewards, in order: golds, then gems, then
 * moneys.
 */
using System.Collections.Generic;

namespace ServerLibrary.Packets
{
	public class ClientUpdaterNotifyPacket : IPacket
	{
		public ClientUpdaterGold[] _Golds;
		public ClientUpdaterGem[] _Gems;
		public ClientUpdaterItem[] _Items;
		public ClientUpdaterMap[] _Maps;
		public ClientUpdaterStackItem[] _StackItems;
		public ClientUpdaterTreasureBox[] _TreasureBoxs;
		public MailBoxInfo[] _Mails;
		public Exp[] _Exps;
		public Level[] _Levels;
		public ClientUpdaterMoney[] _Moneys;
		public CombatInfo[] _CombatInfos;
		public int SkillPoints;
		public KingdomStoneInfo[] _KingdomStoneInfos;
		public ClientDispatchInfo[] _DispatchMapInfos;

		public PacketID ID
		{
			get { return PacketID.ClientUpdaterNotify; }
		}

		/// <summary>The gold, gems and akkad this update gave (its positive amounts), one reward each.</summary>
		public List<RewardInfo> GetRewardInfos()
		{
			List<RewardInfo> rewards = new List<RewardInfo>();
			// Null arrays are skipped. Gems present in both _Gems and _Moneys become separate
			// rewards.
			if (_Golds != null)
			{
				foreach (ClientUpdaterGold gold in _Golds)
				{
					AddReward(rewards, RewardType.Gold, gold._UpdateGold.RawValue);
				}
			}
			if (_Gems != null)
			{
				foreach (ClientUpdaterGem gem in _Gems)
				{
					AddReward(rewards, RewardType.Gem, gem._UpdateGem.RawValue);
				}
			}
			if (_Moneys != null)
			{
				foreach (ClientUpdaterMoney money in _Moneys)
				{
					// AKKAD maps to Akkad and GEM maps to Gem; every other money type falls back
					// to Gold.
					RewardType type = money._MType == MONEY_TYPE.MONEY_TYPE_AKKAD ? RewardType.Akkad : money._MType == MONEY_TYPE.MONEY_TYPE_GEM ? RewardType.Gem : RewardType.Gold;
					AddReward(rewards, type, money._UpdateMoney);
				}
			}
			return rewards;
		}

		private static void AddReward(List<RewardInfo> rewards, RewardType type, long amount)
		{
			// Zero and negative amounts are dropped, so spending adds nothing. For example, a gold
			// update of 100 plus a gem money update of -5 yields one Gold reward of 100.
			if (amount > 0)
			{
				rewards.Add(new RewardInfo(type, amount));
			}
		}
	}
}
