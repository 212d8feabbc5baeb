using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial guide's hold on the numbered buttons: it hides some of them, or leaves only some
/// of them working, until reset.
/// </summary>
public static class UIButtonIdentifierManager
{
	static readonly List<UIButtonIdentifier> s_buttons = new List<UIButtonIdentifier>();

	static readonly HashSet<int> s_hidden = new HashSet<int>();

	static readonly List<UIButton> s_disabled = new List<UIButton>();

	public static void Add(UIButtonIdentifier button)
	{
		s_buttons.Add(button);
		if (s_hidden.Contains(button.m_identifier))
		{
			button.gameObject.SetActive(false);
		}
	}

	public static void Remove(UIButtonIdentifier button)
	{
		s_buttons.Remove(button);
	}

	/// <summary>
	/// Hides the buttons with those numbers.
	/// </summary>
	public static void SetHide(IEnumerable<int> identifiers)
	{
		foreach (int identifier in identifiers)
		{
			s_hidden.Add(identifier);
		}
		foreach (UIButtonIdentifier button in s_buttons)
		{
			if (s_hidden.Contains(button.m_identifier))
			{
				button.gameObject.SetActive(false);
			}
		}
	}

	public static void ResetHide()
	{
		foreach (UIButtonIdentifier button in s_buttons)
		{
			if (s_hidden.Contains(button.m_identifier))
			{
				button.gameObject.SetActive(true);
			}
		}
		s_hidden.Clear();
	}

	/// <summary>
	/// Shows the buttons numbered in shown; with activateOnly, every numbered button outside
	/// activated stops working.
	/// </summary>
	public static void SetActivate(IEnumerable<int> shown, ICollection<int> activated, bool activateOnly)
	{
		foreach (UIButtonIdentifier button in s_buttons)
		{
			foreach (int identifier in shown)
			{
				if (identifier == button.m_identifier)
				{
					button.gameObject.SetActive(true);
				}
			}

			UIButton uiButton = button.GetComponent<UIButton>();
			if (activateOnly && uiButton != null && uiButton.isEnabled && !activated.Contains(button.m_identifier))
			{
				uiButton.isEnabled = false;
				s_disabled.Add(uiButton);
			}
		}
	}

	public static void ResetActivate()
	{
		foreach (UIButton uiButton in s_disabled)
		{
			if (uiButton != null)
			{
				uiButton.isEnabled = true;
			}
		}
		s_disabled.Clear();
	}
}
