/*
 * Fills one ranking row from a CharacterData record and keeps a callback that, when
 * onMouseClickEvent runs, receives the user id stored with the row; Dispose destroys the row's
 * GameObject.
 */
using UnityEngine;
using ServerLibrary.Packets;
using System;
public class CharacterRankingRenderer : MonoBehaviour
{
    public UserID m_userID;
    public UILabel m_rankingLabel;
    public UILabel m_characterInfoLabel;
    public UILabel m_stageLabel;
    public UILabel m_characterRecoardLabel;
    public UISprite m_iconSprite;
    public UIButton m_characterInfoButton;
    
    /// <summary>
    /// Null until setData runs, so the click handler does nothing for a row that was never filled.
    /// </summary>
    Action<UserID> OnCharacterInfo;
    
	public void setData(CharacterData data, Action<UserID> clickEventAction) {
        m_userID = data.UserId;
        m_rankingLabel.text = data.Rangking.ToString();
        m_characterInfoButton.GetComponentInChildren<UILabel>().text = UIStringDatas.GetStringData(UIStringDatas.StringData.ShowInformation);
        m_characterInfoLabel.text = data.CharacterInfo;
        
        // A league of zero or below shows the tower floor followed by the floor text; any positive
        // league shows the PVP league text built from league and ranking.
        if(data.League <= 0)
            m_stageLabel.text = data.InfinityTowerLevel + UIStringDatas.GetStringData(UIStringDatas.StringData.FloorNotice);
        else
            m_stageLabel.text = UIDefines.GetPVPLeagueIcon(data.League, data.Rangking);
        
        m_characterRecoardLabel.text = data.Time;
        m_iconSprite.spriteName = data.IconURL;
        OnCharacterInfo = clickEventAction;
    }
    
    public void Dispose()
    {
        UnityEngine.Object.Destroy(gameObject);
    }
    
    void onMouseClickEvent(GameObject _value)
    {
        if (OnCharacterInfo != null )
        {
            OnCharacterInfo(m_userID);
        }
    }

}
