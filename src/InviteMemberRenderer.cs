/*
 * Fills one row of the invite list from a PartyMemberInfo and remembers the member's id, online
 * flag and name for the click callback. SetData picks the button text and enabled state. A party
 * member gets a disabled button. In a guild battle the button stays enabled with an invite or
 * AI-invite label and an on/off sprite. Elsewhere an offline member gets a disabled button, and
 * anyone else gets the normal invite label. OnButtonClick hands the stored values to the dialog's
 * callback, then marks the row as in progress.
 */
using UnityEngine;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System;

public class InviteMemberRenderer : MonoBehaviour
{
    [SerializeField]
    UILabel m_nameLabel;
    [SerializeField]
    UILabel m_inviteButtonLabel;
    [SerializeField]
    UISprite m_classIcon;
    [SerializeField]
    UIButton m_inviteButton;
    [SerializeField]
    LevelBackground m_levelBackground;

    [SerializeField]
    GameObject m_backGround;

    [SerializeField]
    GameObject m_backGroundPrev;

    /// <summary>
    /// Set by SetData each time the row is filled; receives id, online flag and name.
    /// </summary>
    Action<UserID, bool, string> OnInviteButtonClick;

    UserID m_userID;
    bool m_bOnline;
    string m_creatureName = string.Empty;

    public void SetData(PartyMemberInfo info, Action<UserID, bool, string> invite)
    {
        m_nameLabel.text = info.userInfo.UserName;
        m_classIcon.spriteName = UIUnitConverter.ClassIDToClassIcon(new ClassID(info.userInfo.ClassID));
        m_userID = info.userInfo.UserID;
        OnInviteButtonClick = invite;
        m_bOnline = info.isOnline;
        // Reset first because the same row object can be filled again with another member after an
        // earlier click disabled it.
        m_inviteButton.isEnabled = true;
        m_creatureName = info.userInfo.UserName;

        if (m_levelBackground != null)
            m_levelBackground.SetData(info.userInfo.Level);

        CombatType combatType = Engine.Instance.CombatType;
        bool bPreMember = Engine.Instance.PartyManager.IsPreviousePlayMember(combatType, info.userInfo.UserID);
        // Exactly one of the two backgrounds is active, so previous-match members stand out,
        // matching the dialog's sort that puts them first.
        m_backGround.SetActive(!bPreMember);
        m_backGroundPrev.SetActive(bPreMember);
        
        if (Engine.Instance.PartyManager.IsPartyMember(info.userInfo.UserID))
        {
            // Appends NGUI's "[-]" tag, which ends the most recent color markup in the label.
            m_inviteButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.PartyMemberValue) + "[-]";
            m_inviteButton.isEnabled = false;
        }
        else if (Engine.Instance.CombatType == CombatType.GuildBattle)
        {
            // Children are looked up by name and a missing one is skipped.
            Transform levelLabel = transform.FindChild("LvLabel");
            if (levelLabel != null)
            {
                levelLabel.gameObject.SetActive(false);
            }

            Transform spriteOnOff = transform.FindChild("Sprite_OnOff");
            if (info.isOnline)
            {
                if (spriteOnOff != null)
                {
                    spriteOnOff.GetComponent<UISprite>().spriteName = "friendsUI_on";
                }
                m_inviteButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GameInvite);
            }
            else
            {
                if (spriteOnOff != null)
                {
                    spriteOnOff.GetComponent<UISprite>().spriteName = "friendsUI_off";
                }
                m_inviteButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.AiInviteLabel);
            }
        }
        else if (!info.isOnline)
        {
            // Outside guild battles offline members cannot be invited.
            m_inviteButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.OffLineGuestbtn);
            m_inviteButton.isEnabled = false;
        }
        else
        {
            m_inviteButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GameInvite);
        }
    }

    public void OnButtonClick()
    {
        // Outside guild battles an offline member gets a notice instead of an invite.
        if (Engine.Instance.CombatType != CombatType.GuildBattle && m_bOnline == false)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(0,
                   UIStringDatas.GetStringData(UIStringDatas.StringData.System),
                   UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                   UIStringDatas.GetStringData(UIStringDatas.StringData.OffLineGuestbtn));
        }
        else
        {
            if (OnInviteButtonClick != null)
                OnInviteButtonClick(m_userID, m_bOnline, m_creatureName);

            // The button stays disabled and shows progress until SetData fills the row again.
            m_inviteButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GameInviteProgress);
            m_inviteButton.isEnabled = false;
        }
    }
}
