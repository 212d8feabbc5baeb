// Stand-in for the web view plug-in: WebViewObject, a native web page over the game. There is no
// browser: it shows nothing, but it loads the page it is given over HTTP and reports it loaded.
using System;
using System.Collections;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> m_onPageLoadFinished;

	/// <summary>
	/// cb would get messages from the page's script, onPageLoadFinished the URL of each page loaded.
	/// </summary>
	public void Init(Action<string> cb = null, Action<string> onPageLoadFinished = null, bool transparent = false)
	{
		m_onPageLoadFinished = onPageLoadFinished;
	}

	/// <summary>Insets of the view from the screen's edges, in pixels.</summary>
	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void LoadURL(string url)
	{
		StartCoroutine(Load(url));
	}

	IEnumerator Load(string url)
	{
		WWW page = new WWW(url);
		while (!page.isDone)
			yield return null;
		if (!string.IsNullOrEmpty(page.error))
			Debug.LogError("WebViewObject: " + url + ": " + page.error);
		else if (m_onPageLoadFinished != null)
			m_onPageLoadFinished(url);
	}

	public void SetVisibility(bool v)
	{
	}

	public void EvaluateJS(string js)
	{
	}
}
