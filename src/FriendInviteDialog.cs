using Assets.Script;

/// <summary>
/// Lists the friends that can be invited along; one label a friend.
/// </summary>
public class FriendInviteDialog : CloseOnClickDialog
{
	public UILabel[] m_friendNameLabels;

	public void SetData(WarppedFriendInfo[] friendInfos)
	{
		for (int i = 0; i < m_friendNameLabels.Length; i++)
		{
			bool shown = friendInfos != null && i < friendInfos.Length;
			m_friendNameLabels[i].gameObject.SetActive(shown);
			if (shown)
			{
				m_friendNameLabels[i].text = friendInfos[i].m_info.CreatureName;
			}
		}
	}
}
