/*
 * Shows the four most recently used chat stamps as sprite buttons, most recent first. Start loads
 * the four saved names into a linked list. Each change reorders that list, copies it to the
 * sprites and the button sprites, then saves the names read back from the sprites. While the
 * dialog is enabled, player movement is blocked.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.Engine;

public class StampDialog : MonoBehaviour
{
	public UISprite		StampRenderer1;
	public UISprite		StampRenderer2;
	public UISprite		StampRenderer3;
	public UISprite		StampRenderer4;
	
	/// <summary>
	/// Always holds exactly four names. Start adds four, and ChangeStampHistory removes one before
	/// adding one. SetStampHistory relies on this when it reads indexes 0 to 3.
	/// </summary>
	private LinkedList<string>				stampHistoryNode;
	
	public void Start()
	{
		stampHistoryNode = new LinkedList<string>();
		stampHistoryNode.AddLast(LocalDataContainer.BackupStampHistoryData1);
		stampHistoryNode.AddLast(LocalDataContainer.BackupStampHistoryData2);
		stampHistoryNode.AddLast(LocalDataContainer.BackupStampHistoryData3);
		stampHistoryNode.AddLast(LocalDataContainer.BackupStampHistoryData4);
		SetStampHistory();
		SetButtonSprite();
	}
	
	public void SetStampHistory()
	{
		List<string> temp = new List<string>();
		foreach(string n in stampHistoryNode)
		{
			temp.Add(n);
		}
		StampRenderer1.spriteName = temp[0];
		StampRenderer2.spriteName = temp[1];
		StampRenderer3.spriteName = temp[2];
		StampRenderer4.spriteName = temp[3];
	}

	public void ChangeStampHistory(string name)
	{
		// Remove drops the first match, so a reused stamp moves to the front; a new stamp instead
		// pushes out the oldest. For [A,B,C,D], using C gives [C,A,B,D] and using E gives
		// [E,A,B,C].
		if(stampHistoryNode.Remove(name) == false)
		{
			stampHistoryNode.RemoveLast();
		}
		stampHistoryNode.AddFirst(name);
		
		SetStampHistory();
		SetButtonSprite();
		// Saving reads the sprite names, so it must come after SetStampHistory.
		SaveLocalData();
	}
	
	public void SetButtonSprite()
	{
		StampRenderer1.transform.GetComponent<UIButton>().normalSprite = StampRenderer1.spriteName;
		StampRenderer2.transform.GetComponent<UIButton>().normalSprite = StampRenderer2.spriteName;
		StampRenderer3.transform.GetComponent<UIButton>().normalSprite = StampRenderer3.spriteName;
		StampRenderer4.transform.GetComponent<UIButton>().normalSprite = StampRenderer4.spriteName;
	}

	public void SaveLocalData()
	{
		LocalDataContainer.BackupStampHistoryData1 = StampRenderer1.spriteName;
		LocalDataContainer.BackupStampHistoryData2 = StampRenderer2.spriteName;
		LocalDataContainer.BackupStampHistoryData3 = StampRenderer3.spriteName;
		LocalDataContainer.BackupStampHistoryData4 = StampRenderer4.spriteName;
		LocalDataContainer.SaveData();
	}
	
	void OnEnable()
	{
		if (Engine.Instance.MoveController != null)
			Engine.Instance.MoveController.canMove = false;
	}

	void OnDisable()
	{
		if (Engine.Instance.MoveController != null)
			Engine.Instance.MoveController.canMove = true;
	}
}
