/*
 * Asks the user for a channel number. The info text starts with the current village ID, and the
 * confirm button is enabled each frame only while the input is non-empty. A confirm that parses
 * passes the number to OnChannelMove, and any other button also fades the dialog out.
 */
using System;
using UnityEngine;
using Script.UIScripts;

public class ChannelMoveDialog : DialogComponent
{
    public UIButton m_confirmButton;
    public UIButton m_cancelButton;

    public UILabel m_titleLabel;
    public UILabel m_infoLabel;
    public UILabel m_confirmButtonLabel;
    public UIInput m_inputLabel;

    public Action<int> OnChannelMove;

    protected override void Start()
    {
        base.Start();
        // Disabled at first; Update controls it from the next frame on.
        m_confirmButton.isEnabled = false;
    }

    void Update()
    {
        m_confirmButton.isEnabled = m_inputLabel.value.Length > 0;
    }

    public void SetData(string title, string info, string confirmStr)
    {
        m_titleLabel.text = title;
        m_infoLabel.text = Assets.Script.Engine.Engine.Instance.VillageID + UIStringDatas.GetStringData(UIStringDatas.StringData.FromThisChannel) + "\n" + info;
        m_confirmButtonLabel.text = confirmStr;
        m_inputLabel.defaultText = UIStringDatas.GetStringData(UIStringDatas.StringData.InputMoveChannelNumber);
    }

    public void OnClickEvent(GameObject target)
    {
        if (target == m_confirmButton.gameObject)
        {
            int _value;
            // A failed parse becomes -1, and so does a typed -1. Both return early, leaving the
            // dialog open with no callback.
            if (!int.TryParse(m_inputLabel.value, out _value))
                _value = -1;

            if (_value == -1)
            {
                return;
            }

            if (OnChannelMove != null)
            {
                OnChannelMove(_value);
            }
        }

        // Reached for cancel and any other target, and after a valid confirm even when
        // OnChannelMove is null.
        fadeOutEffect();
    }

}
