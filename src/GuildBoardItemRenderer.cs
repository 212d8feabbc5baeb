using ServerLibrary.Packets.Guild;
using UnityEngine;

/// <summary>
/// One message on the guild board: who wrote it, when, and the text.
/// </summary>
public class GuildBoardItemRenderer : MonoBehaviour
{
	public UILabel m_nameLabel;
	public UILabel m_gradeLabel;
	public UILabel m_timeLabel;
	public UILabel m_messageLabel;

	/// <summary>
	/// RegTime is in Unix seconds.
	/// </summary>
	public void SetData(GuildNoticeBoardInfo info)
	{
		m_nameLabel.text = info.CreatureName;
		m_gradeLabel.text = info.GuildMemberGrade.ToString();
		m_timeLabel.text = Util.ConvertUnix2DateTime(info.RegTime).ToString("yyyy-MM-dd HH:mm");
		m_messageLabel.text = info.Message;
	}
}
