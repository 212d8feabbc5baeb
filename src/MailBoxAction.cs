using System;
using Assets.Script.Engine;

/// <summary>Opens the mail box; its shop links open the shop on the named tab.</summary>
public class MailBoxAction : IContentsLogic
{
	public override void Initialize()
	{
	}

	public override void Release()
	{
	}

	/// <summary>Opens the mail box at depth (0 keeps its own) and calls onClose when it closes.</summary>
	public void Show(int depth, Action onClose)
	{
		UIContainer ui = Engine.Instance.UIContainer;
		ui.CreateMailBoxDialog(onClose, index => ui.CreateShopDialog(index));
		if (depth <= 0)
			return;
		MailBoxDialog dialog = ui.GetLoadedDialog<MailBoxDialog>(UIBundleType.MailBoxDialog);
		if (dialog != null)
			dialog.SetDepthPanel(depth);
	}
}
