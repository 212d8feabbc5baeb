// Stand-in for the web view plug-in: WebViewObject, a native web page over the game. There is no
// browser: it shows and loads nothing.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	/// <summary>
	/// cb would get messages from the page's script, onPageLoadFinished the URL of each page loaded.
	/// </summary>
	public void Init(Action<string> cb = null, Action<string> onPageLoadFinished = null, bool transparent = false)
	{
	}

	/// <summary>Insets of the view from the screen's edges, in pixels.</summary>
	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void LoadURL(string url)
	{
	}

	public void SetVisibility(bool v)
	{
	}

	public void EvaluateJS(string js)
	{
	}
}
