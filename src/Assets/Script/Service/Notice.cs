using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Service
{
	/// <summary>
	/// Fetches the event and notice pages shown at the start: "{web}notice" of the live or test
	/// web server answers one "Event=url|link" or "Notice=url|link" line a page (the link, where
	/// the page's button leads, may be empty).
	/// </summary>
	public class Notice
	{
		public class Info
		{
			public string URL = string.Empty;
			public string Link = string.Empty;
		}

		public class InfoList
		{
			public List<Info> List = new List<Info>();

			public int Count
			{
				get { return List.Count; }
			}
		}

		public class Result
		{
			public InfoList Event = new InfoList();
			public InfoList Notice = new InfoList();
		}

		private string m_error;
		private Result m_result;

		public IEnumerator Connect(bool live)
		{
			m_error = null;
			m_result = null;
			WWW www = new WWW((live ? Config.WebURL : Config.TestWebURL) + "notice");
			while (!www.isDone)
			{
				yield return null;
			}

			if (!string.IsNullOrEmpty(www.error))
			{
				m_error = www.error;
				yield break;
			}

			Result result = new Result();
			foreach (string rawLine in www.text.Split('\n'))
			{
				string line = rawLine.Trim();
				int separator = line.IndexOf('=');
				if (separator <= 0)
				{
					continue;
				}

				string[] page = line.Substring(separator + 1).Split(new[] { '|' }, 2);
				Info info = new Info();
				info.URL = page[0];
				info.Link = page.Length > 1 ? page[1] : string.Empty;
				string kind = line.Substring(0, separator);
				if (kind == "Event")
				{
					result.Event.List.Add(info);
				}
				else if (kind == "Notice")
				{
					result.Notice.List.Add(info);
				}
			}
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
