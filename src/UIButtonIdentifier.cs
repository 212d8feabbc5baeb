using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Numbers a button for the tutorial guide: the guide hides buttons or lets only some work by these
/// numbers, and a click on the button the guide points at moves the guide on. -1 takes a button out.
/// </summary>
public class UIButtonIdentifier : MonoBehaviour
{
	public int m_identifier = -1;

	public void SetIdentifier(int identifier)
	{
		m_identifier = identifier;
	}

	void Awake()
	{
		UIButtonIdentifierManager.Add(this);
	}

	void OnDestroy()
	{
		UIButtonIdentifierManager.Remove(this);
	}

	/// <summary>
	/// NGUI's click on this object.
	/// </summary>
	void OnClick()
	{
		if (m_identifier == -1 || Engine.Instance == null)
		{
			return;
		}

		TutorialGuideManager guide = Engine.Instance.TutorialGuideManager;
		if (guide.TutorialStarted && guide.CheckButtonIdentifier(m_identifier))
		{
			guide.PlayNext();
		}
	}
}
