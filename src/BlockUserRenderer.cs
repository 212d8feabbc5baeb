/*
 * One row of the blocked-user list. It holds the user's id and name, shows the name through a
 * localized template, and forwards its button click to the callback given in SetData. It passes
 * itself to that callback so the owner can read UserID and destroy the row.
 */
using UnityEngine;

using Assets.Script.Engine;

public class BlockUserRenderer : MonoBehaviour
{
    public UILabel m_nameLabel;
    public UILabel m_buttonLabel;
    public UIButton m_button;

    private long m_userID;
    private string m_userName;
    private System.Action<BlockUserRenderer> OnClickReleaseUserButtonDelegate;

    public long UserID
    {
        get { return m_userID; }
    }

    public string UserName
    {
        get { return m_userName; }
    }

    void Start()
    {
        m_buttonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BlockUserRelease);
    }

    public void SetData(long userId, string somename, System.Action<BlockUserRenderer> OnClickReleaseUserButton)
    {
        m_userID = userId;
        m_userName = somename;
        // The name is inserted into the ChatManageBlockLabel template rather than shown on its
        // own.
        m_nameLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ChatManageBlockLabel, somename);
        OnClickReleaseUserButtonDelegate = OnClickReleaseUserButton;
    }

    public void OnButtonClick()
    {
        // A click before SetData does nothing, because the delegate is still null.
        if (OnClickReleaseUserButtonDelegate != null)
        {
            OnClickReleaseUserButtonDelegate(this);
        }
    }
}
