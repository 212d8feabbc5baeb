using UnityEngine;

/// <summary>
/// The emotion (emote) picker, opened beside the point touched.
/// </summary>
public class EmotionDialog : DialogComponent
{
	public GameObject m_container;

	public void SetData(int xPos, int yPos)
	{
		gameObject.SetActive(true);
		m_container.transform.localPosition = new Vector3(xPos, yPos, 0f);
	}

	public void OnButtonClick(GameObject target)
	{
		gameObject.SetActive(false);
	}
}
