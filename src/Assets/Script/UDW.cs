using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// The start check of the web server: it tells whether this version may play. Connect asks
	/// "{web}udw?server=..&amp;patch=..&amp;version=.." of the web server chosen by the UDW state
	/// (0: Config.WebURL, other: Config.TestWebURL); the answer is "Name=Value" lines: Code (0 play,
	/// 1 show Msg and quit, 2 send to Url, -1 early user), Msg, Url and VersionStatus.
	/// </summary>
	public class UDW
	{
		public class Result
		{
			public class UdwData
			{
				public enum VersionStatus
				{
					Normal,
					Review,
				}

				public VersionStatus versionStatus;
			}

			public string Code = string.Empty;
			public string Msg = string.Empty;
			public string Url = string.Empty;
			public UdwData Data = new UdwData();
		}

		private string m_error;
		private Result m_result;

		public IEnumerator Connect(int udwState, string serverURL, string patchServerURL, string version)
		{
			m_error = null;
			m_result = null;
			string url = string.Format("{0}udw?server={1}&patch={2}&version={3}",
				udwState == 0 ? Config.WebURL : Config.TestWebURL,
				WWW.EscapeURL(serverURL), WWW.EscapeURL(patchServerURL), WWW.EscapeURL(version));

			WWW www = new WWW(url);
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
			result.Code = Config.GetValue(values, "Code", string.Empty);
			result.Msg = Config.GetValue(values, "Msg", string.Empty);
			result.Url = Config.GetValue(values, "Url", string.Empty);
			System.Enum.TryParse(Config.GetValue(values, "VersionStatus", string.Empty), true, out result.Data.versionStatus);
			m_result = result;
		}

		public string GetError()
		{
			return m_error;
		}

		/// <summary>Null until Connect has read an answer.</summary>
		public Result GetResult()
		{
			return m_result;
		}
	}
}
