using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Service
{
	/// <summary>
	/// Fetches the addresses of the terms and privacy pages: "{web}terms" of the live or test web
	/// server answers "Terms=url" and "Privacy=url" lines.
	/// </summary>
	public class Terms
	{
		public class Result
		{
			public string Terms = string.Empty;
			public string Privacy = string.Empty;
		}

		private string m_error;
		private Result m_result;

		public IEnumerator Connect(bool live)
		{
			m_error = null;
			m_result = null;
			WWW www = new WWW((live ? Config.WebURL : Config.TestWebURL) + "terms");
			while (!www.isDone)
			{
				yield return null;
			}

			if (!string.IsNullOrEmpty(www.error))
			{
				m_error = www.error;
				yield break;
			}

			Dictionary<string, string> values = Config.ParseValues(www.text);
			Result result = new Result();
			result.Terms = Config.GetValue(values, "Terms", string.Empty);
			result.Privacy = Config.GetValue(values, "Privacy", string.Empty);
			m_result = result;
		}

		public string GetError()
		{
			return m_error;
		}

		public Result GetResult()
		{
			return m_result;
		}
	}
}
