/*
 * Shows a title and, when onButtonClick fires, calls the stored action with the index copied from
 * the data passed to setData.
 */
using UnityEngine;
using System;

public class ButtonRenderer : MonoBehaviour
{
	public UILabel _titleLabel;
	
	private int _rendererIndex;
	public Action<int> _buttonClickAction;

	public void setData(ButtonRendererData _data, Action<int> _event)
	{
		_rendererIndex=_data._buttonIndex;
		_titleLabel.text = _data._titleLabel;
		_buttonClickAction=_event;
	}
	
	public void Dispose()
	{
		Destroy(gameObject);
	}
	
	void onButtonClick()
	{
		_buttonClickAction(_rendererIndex);
	}
}
