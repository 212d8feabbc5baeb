/*
 * Turns the download layer's retry and carrier data questions into one UI dialog at a time. Both
 * overrides go through Query, which closes any open dialog first, runs the query callback, and
 * then takes the title and message from the optional functions or the booting texts. The dialog
 * field is cleared on either answer, so a later Close does nothing. On confirm, the accept
 * callback runs before the caller's onConfirm.
 */
using System;
using Assets.Script;
using Assets.Script.Engine;

/// <summary>
/// Download questions as dialogs of the game's UI: onQuery runs when a question opens, onAccept
/// and onDeny when the player confirms or cancels it. Titles and texts come from the given
/// functions, else from the booting messages.
/// </summary>
public class WwwQueryForInGame : WWWQuery
{
	private readonly Action m_onQuery;
	private readonly Action m_onAccept;
	private readonly Action m_onDeny;
	private readonly Func<BootingDownloadQuery, string> m_getQueryTitle;
	private readonly Func<BootingDownloadQuery, string, string> m_getQueryMessage;
	/// <summary>
	/// Holds the dialog now open, or null, so that Close and a new Query can dismiss it.
	/// </summary>
	private NormalDialog m_dialog;

	public WwwQueryForInGame(Action onQuery, Action onAccept, Action onDeny, Func<BootingDownloadQuery, string> getQueryTitle = null, Func<BootingDownloadQuery, string, string> getQueryMessage = null)
	{
		m_onQuery = onQuery;
		m_onAccept = onAccept;
		m_onDeny = onDeny;
		m_getQueryTitle = getQueryTitle;
		m_getQueryMessage = getQueryMessage;
	}

	public override void QueryRetry(string url, DownloadErrorType errorType, Action onConfirm)
	{
		Query(BootingPatchErrorMessage.ErrorCodeToQuery(errorType), url, onConfirm);
	}

	public override void QueryAllowCarrierData(string url, Action onConfirm)
	{
		Query(BootingDownloadQuery.AllowCarrierData, url, () =>
		{
			// The flag is set before onConfirm, so whatever onConfirm starts already sees the
			// permission.
			AllowCarrierData = true;
			onConfirm();
		});
	}

	public override void Close()
	{
		if (m_dialog != null)
		{
			m_dialog.Close();
			m_dialog = null;
		}
	}

	private void Query(BootingDownloadQuery query, string url, Action onConfirm)
	{
		Close();
		if (m_onQuery != null)
		{
			m_onQuery();
		}

		string title = m_getQueryTitle != null ? m_getQueryTitle(query) : BootingDialogTitles.GetDownloadQueryString(query);
		string message = m_getQueryMessage != null ? m_getQueryMessage(query, url) : BootingDialogMessages.GetDownloadQueryString(query, url);
		m_dialog = CreateCancelableDialog(0, title, SystemMessage.Get(SystemMessage.Key.Confirm), message, () =>
		{
			m_dialog = null;
			if (m_onAccept != null)
			{
				m_onAccept();
			}
			onConfirm();
		}, () =>
		{
			// Cancel runs only the deny callback; the caller's onConfirm is never called on this
			// path.
			m_dialog = null;
			if (m_onDeny != null)
			{
				m_onDeny();
			}
		});
	}

	/// <summary>
	/// Virtual so a subclass can supply the dialog; this one asks the UI container, passing the
	/// given index.
	/// </summary>
	protected virtual NormalDialog CreateCancelableDialog(int index, string _title, string _confirmButtonStr, string _infoStr, Action onConfirmAction = null, Action onCancel = null)
	{
		return Engine.Instance.UIContainer.CreateDialog(index, _title, _confirmButtonStr, _infoStr, onConfirmAction, onCancel);
	}
}
