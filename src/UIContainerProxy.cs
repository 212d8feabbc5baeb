using UnityEngine;

/// <summary>
/// Gives one handle to the parts of a composite widget (a button with its labels, sprite, toggle
/// and icon texture).
/// </summary>
public class UIContainerProxy : MonoBehaviour
{
	public UIButton button;
	public UIToggle toggle;
	public UILabel[] labels;
	public UISprite sprite;
	public UITextureLoaderFromAssetBundle textureLoader;

	/// <summary>
	/// Writes the text on every label.
	/// </summary>
	public void SetText(string text)
	{
		foreach (UILabel label in labels)
		{
			label.text = text;
		}
	}

	public void SetText(int index, string text)
	{
		labels[index].text = text;
	}

	/// <summary>
	/// Shows or hides the label of that index.
	/// </summary>
	public void SetActive(int index, bool active)
	{
		labels[index].gameObject.SetActive(active);
	}

	public void SetSpriteName(string spriteName)
	{
		sprite.spriteName = spriteName;
	}

	public void SetTextureName(string textureName)
	{
		textureLoader.SetTextureName(textureName);
	}
}
