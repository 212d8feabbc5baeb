/*
 * Lists the blocked users stored in BlockUsers, one renderer row per entry under a grid, and lets
 * each one be released. Releasing asks BlockUserAction to unblock the user, destroys that row and
 * repositions the grid. Closing through OnButtonClick saves BlockUsers before fading out.
 */
using UnityEngine;

using Assets.Script.Engine;

public class BlockUserDialog : DialogComponent
{
    public UILabel m_titleLabel;
    public UIButton m_closeButton;

    public UIPanel m_scrollPanel;
    public UIGrid m_scrollGrid;
    public UILabel m_emptyListMessageLabel;

    public BlockUserRenderer m_rendererPrefab;

    protected override void Start()
    {
        base.Start();
        m_emptyListMessageLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BlockUserEmptyMsg);
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BlockUserWindowTitle);

        Initialize();
    }

    /// <summary>
    /// CreateRenderer skips entries whose names fail IsValidName, so the list can show fewer rows
    /// than the stored data holds.
    /// </summary>
    void Initialize()
    {
        BlockUsers.UserInfo[] blockUsers = BlockUsers.GetBlockUsers();
        for (int i = 0; i < blockUsers.Length; i++)
        {
            CreateRenderer(blockUsers[i].userId, blockUsers[i].userName);
        }
    }

    /// <summary>
    /// Repositions the grid and then refreshes the panel, so the remaining rows close the gap left
    /// by a destroyed one.
    /// </summary>
    public void Invalidate()
    {
        m_scrollGrid.repositionNow = true;
        m_scrollPanel.Refresh();
    }

    private void CreateRenderer(long userId, string userName)
    {
        if (!BlockUsers.IsValidName(userName))
        {
            return;
        }

        BlockUserRenderer newRenderer = NGUITools.AddChild(m_scrollGrid.gameObject, m_rendererPrefab.gameObject).GetComponent<BlockUserRenderer>();

        newRenderer.SetData(userId, userName, this.OnClickReleaseUserButton);
    }

    private void OnClickReleaseUserButton(BlockUserRenderer renderer)
    {
        UIPanel panel = GetComponent<UIPanel>();

        BlockUserAction action = Engine.Instance.ContentsLogicManager.Get<BlockUserAction>();
        // The depth passed is this dialog's panel depth plus 50, so depth 10 gives 60; it is 0
        // when the object has no UIPanel.
        action.UnBlockUser(renderer.UserID, panel != null ? panel.depth + 50 : 0);

        // The row is removed right after the unblock request is issued.
        Destroy(renderer.gameObject);
        Invalidate();
    }

    public void OnButtonClick()
    {
        BlockUsers.SaveData();
        fadeOutEffect(0f);
    }
}
