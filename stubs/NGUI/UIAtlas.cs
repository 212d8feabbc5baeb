// Stand-in for NGUI: UIAtlas, a list of named sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>The sprite of that name, or null.</summary>
	public UISpriteData GetSprite(string name)
	{
		return spriteList.Find(sprite => sprite.name == name);
	}
}
