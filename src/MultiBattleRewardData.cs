/*
 * Holds one multi-battle result entry: network id, gacha result, damage percent, rank, and whether
 * it is the local or an AI player. The AI flag defaults to false and the user id to
 * default(UserID).
 */
using ServerLibrary.Packets;
using UnityEngine;
using Assets.Script.Engine;

public class MultiBattleRewardData {
	public NetID NetID;
	public GachaResult GachaResult;
	public bool IsMyself;
	public int DamagePercent;
	public int Rank;
	public bool IsAIPlayer;
	public UserID UserId;
	
	public MultiBattleRewardData(NetID netId, GachaResult gachaResult, bool isMySelf, int damagePercent, int rank, bool isAIPlayer = false, UserID userID = default(UserID))
	{
		NetID = netId;
		GachaResult = gachaResult;
		IsMyself = isMySelf;
		DamagePercent = damagePercent;
		Rank = rank;
		IsAIPlayer = isAIPlayer;
		UserId = userID;
	}
}
