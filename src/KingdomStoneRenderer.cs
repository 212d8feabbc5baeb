/*
 * Renders one kingdom stone entry in a list: its icon, name, owned level, and a lock overlay when
 * the player's level is below the stone's required level. SetData reads the player level and
 * ownership from Engine.Instance and stores a click callback that receives this entry's table
 * info. SetSimpleData sets only the icon and a combined level-and-name text, and does not set the
 * callback. Dispose destroys the whole game object.
 */
using UnityEngine;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System;

public class KingdomStoneRenderer : MonoBehaviour {

	public UILabel m_lockSpriteLabel;
	public UILabel m_NameLabel;
	public UILabel m_levelLabel;
	public UISprite m_lockSprite;
	public UITextureLoaderFromAssetBundle m_iconTextureIcon;

	public UISprite m_titleBackSprite;
	public UISprite m_ownedItemSprite;

	Action<KingdomStoneTableInfo> OnClick;
		
	KingdomStoneTableInfo m_selectedTableInfo;
	
	public void SetData(KingdomStoneTableInfo tableInfo, Action<KingdomStoneTableInfo> returnAction)
	{
		bool levelCheck = Engine.Instance.PlayerInfo.Level.RawValue >= tableInfo.RequireLevel;

		KingdomStoneInfo info = Engine.Instance.KingdomStoneManager.GetInfo(tableInfo.KingdomStoneID);

		m_iconTextureIcon.SetTextureName(tableInfo.IconURL);
		// Plain white when the level requirement is met, otherwise a tinted color.
		m_iconTextureIcon.GetTexture().color = levelCheck ? new Color(1, 1, 1): new Color(0, 0.823f, 1);
		m_selectedTableInfo = tableInfo;
		m_lockSpriteLabel.text = RequireLevelToCheck(tableInfo.RequireLevel);
		// A stone counts as not owned when the manager has no info for it or its level is -1. The
		// owned marker is shown only for owned stones.
		bool checkOwnItem = info == null || info.ItemLevel.RawValue == -1;
		m_ownedItemSprite.gameObject.SetActive(!checkOwnItem);

		if(checkOwnItem)
		{
			m_NameLabel.text = tableInfo.Name;			
		}
		else
		{
			m_NameLabel.text = tableInfo.Name; 
			// The level label is written only for owned stones.
			m_levelLabel.text = "Lv." + info.ItemLevel.RawValue;
		}

		m_lockSprite.gameObject.SetActive(!levelCheck);
		
		OnClick = returnAction;
	}

	public void SetSimpleData(KingdomStoneTableInfo tableInfo, int lv)
	{
		m_iconTextureIcon.SetTextureName(tableInfo.IconURL);
		m_selectedTableInfo = tableInfo;
		// The level goes on the first line and the name on the second, for example "Lv. 3" then
		// the name.
		m_NameLabel.text = "Lv. " + lv + "\n" + tableInfo.Name;
	}

	string RequireLevelToCheck(int requireLevel)
	{
		return Util.MakeReadableLevel(requireLevel) + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.AttainOpen);
	}
	
	public void OnButtonClick()
	{
		// Does nothing until SetData has stored a callback.
		if (OnClick != null) 
		{
			OnClick(m_selectedTableInfo);
		}
	}
	
	public void Dispose()
	{
		Destroy(this.gameObject);
	}
}
