using System.Linq;
using Assets.Script.Engine;
using ServerLibrary.Packets.Guild;

/// <summary>
/// The guild contribution rankings, alone or as a tab of the guild window: the members by this
/// week's contribution, the most first; a member's row shows their character.
/// </summary>
public class GuildRankingDialog : GuildWindowDialog
{
	public UIWrapContentEx m_rankingList;

	public override void OpenDialog()
	{
		base.OpenDialog();
		m_rankingList.onInitializeItem = (row, wrapIndex, realIndex, data) => row.GetComponent<GuildRankingRenderer>().SetData((GuildMemberInfo)data, realIndex + 1,
			((GuildMemberInfo)data).WeekContributiveness, (userID, classID) => Engine.Instance.ContentsLogicManager.Get<SelectDungeonAction>().ReqCharacterInfo(userID, classID, null));
		m_rankingList.SetDatas(Engine.Instance.GuildManager.myGuildMemberInfos.OrderByDescending(member => member.WeekContributiveness).ToList());
	}
}
