/*
 * Wraps a WebViewObject in a plain class. Open checks the URL and margins, creates a GameObject
 * hosting the view, loads the page and shows it. Back runs history navigation inside the page, and
 * Close hides the view and destroys it three seconds later.
 */
using System.Collections;
using UnityEngine;

public class Webview {

	private WebViewObject m_webViewObject = null;

	public System.Action<bool> pageLoadFinishedCallback = null;

	public Webview ()
	{
	}

	private void CallBack(string msg)
	{
		Util.DevLog(string.Format("CallFromJS[{0}]", msg));
	}

	private void OnPageLoadFinished(string msg)
	{
	}

	public void Open(string url, int left, int top, int rightMargin, int bottomMargin,System.Action<bool> pageLoadFinishedCallback = null)
	{
		if (string.IsNullOrEmpty(url))
		{
			Debug.LogError("no url");
			return;
		}
		
		Util.DevLogFormat("webview url : {0}", url);

        this.pageLoadFinishedCallback = pageLoadFinishedCallback;

        string msg = string.Format("Webview.Open({0},{1},{2},{3})", left, top, rightMargin, bottomMargin);
		Util.DevLog(msg);

		// Any negative margin aborts before a view is created; zero is allowed.
		if (left < 0 || top < 0 || rightMargin < 0 || bottomMargin < 0)
		{
			string err = string.Format("Webview.Open error. {0},{1},{2},{3}", left, top, rightMargin, bottomMargin);
			Debug.LogError(err);
			return;
		}

		// Each successful Open creates a new GameObject and replaces the reference held here.
		m_webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
		m_webViewObject.Init(cb: CallBack, onPageLoadFinished: OnPageLoadFinished, transparent: true);
		m_webViewObject.SetMargins(left, top, rightMargin, bottomMargin);
		m_webViewObject.LoadURL(url);
		m_webViewObject.SetVisibility(true);
	}

	public void Back()
	{
		if (m_webViewObject == null)
		{
			return;
		}
		m_webViewObject.EvaluateJS("window.history.back();");
	}

    public void Close()
    {
        if (m_webViewObject != null)
        {
            m_webViewObject.StartCoroutine(RemoveWebview(wv: m_webViewObject));
            // Cleared at once, so Back and a repeated Close do nothing while the removal coroutine
            // runs on the old object.
            m_webViewObject = null;
        }
    }

    private static IEnumerator RemoveWebview(WebViewObject wv)
    {
        if (wv == null)
            yield break;

        wv.SetVisibility(false);
        yield return new WaitForSeconds(3f);

        GameObject goInWv = wv.gameObject;
        wv.CancelInvoke();
        Object.Destroy(wv);
        Object.Destroy(goInWv);
    }
}
