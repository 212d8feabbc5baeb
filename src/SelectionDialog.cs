/*
 * Pops up a menu of community actions with one button per E_COMMUNITYMENU entry. The first entry
 * reuses defaultButton, and each later entry clones it into the container's grid. Clones whose
 * flag bits all appear in blockArgument are disabled. A click finds the button's index, then calls
 * that index's own action and/or the common callback with the entry's value, and fades out.
 * Reposition lays out the grid and resizes the container to fit it.
 */
using UnityEngine;
using System;
using Assets.Script.Engine;

public class SelectionDialog : DialogComponent
{
	public UILabel titleLabel;

	public UIButton closeButton;
	public UIWidget buttonsContainer;
	public UIButton defaultButton;

	UIButton[] buttons;
	Action[] onClickIndependentlyDelegate;
	Action<int> onClickCommonDelegate;

	E_COMMUNITYMENU[] m_ButtonArgumentList;

	public void SetData(string title, E_COMMUNITYMENU[] argument, int blockArgument, Action<int> onClickCommon_)
	{
		titleLabel.text = title ?? string.Empty;

		SetDataInternal(argument, blockArgument, onClickCommon_);
	}

	public void SetData(string title, E_COMMUNITYMENU[] argument, int blockArgument, Action[] onClickIndependently_)
	{
		titleLabel.text = title ?? string.Empty;

		SetDataInternal(argument, blockArgument, onClickIndependently: onClickIndependently_);	
	}

	void SetDataInternal(E_COMMUNITYMENU[] argument, int blockArgument, Action<int> onClickCommon = null, Action[] onClickIndependently = null)
	{
		// argument must contain at least one entry, because slot 0 is always filled with
		// defaultButton.
		this.buttons = new UIButton[argument.Length];
		this.buttons[0] = defaultButton;
	
		this.buttons[0].GetComponentInChildren<UILabel>().text = GetMenuString(argument[0]);

		m_ButtonArgumentList = argument;

		// The block test runs only for cloned buttons from index 1 on; defaultButton keeps the
		// first entry's label with no block check.
		for (int i = 1; i < argument.Length; i++)
		{
			// NGUITools.AddChild parents the clone under the container, and the UIGrid then adopts
			// it for layout.
			var button = NGUITools.AddChild(buttonsContainer.gameObject, defaultButton.gameObject).GetComponent<UIButton>();
			buttonsContainer.GetComponent<UIGrid>().AddChild(button.transform);

			button.GetComponentInChildren<UILabel>().text = GetMenuString((E_COMMUNITYMENU)argument[i]);

			// An entry is blocked when all its bits are in the mask. For entry 4: mask 6 gives 4 &
			// 6 = 4, so it is disabled; mask 2 gives 0, so it stays enabled.
			if ( ((int)argument[i] & blockArgument) == (int)argument[i] )
			{
				button.isEnabled = false;
			}

			this.buttons[i] = button;
		}

		Reposition();

		// Each SetData overload supplies only one of the two callbacks, so the other stays null.
		this.onClickCommonDelegate = onClickCommon;
		this.onClickIndependentlyDelegate = onClickIndependently;
	}

	/// <summary>
	/// Maps a menu entry to its UI string; any entry not listed returns an empty string.
	/// </summary>
	public string GetMenuString(E_COMMUNITYMENU eMenu)
	{
		if( eMenu == E_COMMUNITYMENU.VisitCampFire )
		{
			return UIStringDatas.GetStringData(UIStringDatas.StringData.VisitCampFire);
		}
		else if( eMenu == E_COMMUNITYMENU.ShowInformation )
		{
			return UIStringDatas.GetStringData(UIStringDatas.StringData.ShowInformation);
		}
		else if( eMenu == E_COMMUNITYMENU.InviteFriend )
		{
			return UIStringDatas.GetStringData(UIStringDatas.StringData.RequestFriend);
		}
		else if( eMenu == E_COMMUNITYMENU.WaitAnswerFriend )
		{
			return UIStringDatas.GetStringData(UIStringDatas.StringData.AlreadyInviteFriend);
		}
		else if( eMenu == E_COMMUNITYMENU.FriendlyMatch )
		{
			return UIStringDatas.GetStringData(UIStringDatas.StringData.FriendlyMatching);
		}
		else if( eMenu == E_COMMUNITYMENU.SendWhisper )
		{
			return UIStringDatas.GetStringData(UIStringDatas.StringData.SendWhisper);
		}
		else if( eMenu == E_COMMUNITYMENU.BlockUser )
		{
			return UIStringDatas.GetStringData(UIStringDatas.StringData.BlockUserBlock);
		}
		else if (eMenu == E_COMMUNITYMENU.UnBlockUser)
		{
			return UIStringDatas.GetStringData(UIStringDatas.StringData.BlockUserDoRelease);
		}
		return string.Empty;
	}
	

	public void OnButtonClick(GameObject target)
	{
		for( int i=0; i<this.buttons.Length; ++i)
		{
			if( this.buttons[i].gameObject == target)
			{
				// The per-button action array is indexed by button position, so it must be at
				// least as long as argument. A null slot is skipped.
				if (this.onClickIndependentlyDelegate != null && this.onClickIndependentlyDelegate[i] != null)
				{
					this.onClickIndependentlyDelegate[i]();
				}

				if (this.onClickCommonDelegate != null)
				{
					// Passes the menu entry's enum value, not the button index.
					this.onClickCommonDelegate((int)m_ButtonArgumentList[i]);
				}
			}
		}
		
		// The dialog fades out after every click, even if target matched no button.
		fadeOutEffect();
	}

	/// <summary>
	/// ContextMenu makes Reposition runnable from the component's menu in the Unity editor.
	/// </summary>
	[ContextMenu("Execute")]
	void Reposition()
	{
		if (buttonsContainer == null) { return; }

		buttonsContainer.GetComponent<UIGrid>().Reposition();

		// The container's size is set to its children's measured bounds, with each size truncated
		// to an int.
		var bounds = NGUIMath.CalculateRelativeWidgetBounds(buttonsContainer.transform);
		buttonsContainer.SetDimensions((int)bounds.size.x, (int)bounds.size.y);
	}
}
