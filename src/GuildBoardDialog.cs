using System.Linq;
using Assets.Script.Engine;
using ServerLibrary.Packets.Guild;
using UnityEngine;

/// <summary>
/// The guild board window: the members' posts, the newest first, and a line to post on it.
/// </summary>
public class GuildBoardDialog : GuildWindowDialog
{
	public UIWrapContentEx m_boardList;
	public UIInput m_boardInput;
	public UIButton m_submitButton;

	public override void OpenDialog()
	{
		base.OpenDialog();
		m_boardList.onInitializeItem = (row, wrapIndex, realIndex, data) => row.GetComponent<GuildBoardItemRenderer>().SetData((GuildNoticeBoardInfo)data);
		Engine.Instance.GuildManager.SendGuildNoticeBoardRequestPacket((succeeded, sent, received) => InvalidateBoard());
	}

	void InvalidateBoard()
	{
		m_boardList.SetDatas(Engine.Instance.GuildManager.myGuildBoardInfos.OrderByDescending(post => post.RegTime).ToList());
	}

	/// <summary>An empty line posts nothing; the line is cleared once the post is on the board.</summary>
	public override void OnButtonClick(GameObject target)
	{
		if (target != m_submitButton.gameObject)
		{
			base.OnButtonClick(target);
		}
		else if (!string.IsNullOrEmpty(m_boardInput.value))
		{
			Engine.Instance.GuildManager.SendGuildInsertNoticeBoardRequestPacket(m_boardInput.value, (succeeded, sent, received) =>
			{
				if (succeeded)
				{
					m_boardInput.value = string.Empty;
					InvalidateBoard();
				}
			});
		}
	}
}
