/*
 * Clicking a stamp that has a sprite name posts that name in braces as a chat message and moves it
 * to the front of the stamp history.
 */
using UnityEngine;
using Assets.Script.Engine;

public class StampRenderer : MonoBehaviour
{
	public void OnClickEvent()
	{
		if (GetComponent<UISprite>().spriteName == string.Empty)
			return;
		
		ChatDialog temp = Engine.Instance.UIContainer.GetChatDialog;
		temp.OnSubmitChat("{" + GetComponent<UISprite>().spriteName + "}");
		temp.m_stampWindow.GetComponent<StampDialog>().ChangeStampHistory(GetComponent<UISprite>().spriteName);
	}
	
	public void Dispose()
	{
		Destroy(gameObject);
	}
}
