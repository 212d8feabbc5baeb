using Assets.Script.Engine;

/// <summary>Changes to the local list of blocked users.</summary>
public class BlockUserAction : IContentsLogic
{
	public override void Initialize()
	{
	}

	public override void Release()
	{
	}

	/// <summary>Puts the user on the block list and saves it: their chat is hidden from now on.</summary>
	public void BlockUser(long userID, string userName)
	{
		BlockUsers.AddBlockUser(userID, userName);
		BlockUsers.SaveData();
	}

	/// <summary>
	/// Takes the user off the block list and says so in a notice drawn at depth (0 keeps the
	/// notice's own depth). The list is saved when the block list window closes.
	/// </summary>
	public void UnBlockUser(long userID, int depth)
	{
		BlockUsers.RemoveBlockUser(userID);
		NormalDialog dialog = Engine.Instance.UIContainer.CreateNoticeDialog(NoticeType.Alert,
			UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
			UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
			UIStringDatas.GetStringData(UIStringDatas.StringData.BlockUserRelease));
		if (dialog != null && depth > 0)
			dialog.SetDepthPanel(depth);
	}
}
