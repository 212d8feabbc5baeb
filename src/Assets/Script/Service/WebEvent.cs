namespace Assets.Script.Service
{
	/// <summary>
	/// Addresses of the web boards, from LocalFormulaTable (the live or QA entry by the UDW state).
	/// An empty address means there is no board.
	/// </summary>
	public static class WebEvent
	{
		private static string GetUrl(LocalFormulaDataTitle live, LocalFormulaDataTitle qa)
		{
			return LocalFormulaTable.Get(Config.UdwState == 0 ? live : qa).Described ?? string.Empty;
		}

		/// <summary>Marks the board as seen (see IsNewNotiBoard).</summary>
		public static string GetNotiBoardUrl()
		{
			LocalDataContainer.NotiBoardCheckUrl = GetUrl(LocalFormulaDataTitle.NotiBoardCheckUrlLive, LocalFormulaDataTitle.NotiBoardCheckUrlQA);
			LocalDataContainer.SaveData();
			return GetUrl(LocalFormulaDataTitle.NotiBoardUrlLive, LocalFormulaDataTitle.NotiBoardUrlQA);
		}

		public static string GetEventNotiBoardUrl()
		{
			return GetUrl(LocalFormulaDataTitle.EventNotiBoardUrlLive, LocalFormulaDataTitle.EventNotiBoardUrlQA);
		}

		public static string GetTermsUrl()
		{
			return GetUrl(LocalFormulaDataTitle.TermsUrlLive, LocalFormulaDataTitle.TermsUrlQA);
		}

		/// <summary>
		/// True while the board's check address differs from the one of the board last opened.
		/// </summary>
		public static bool IsNewNotiBoard()
		{
			string checkUrl = GetUrl(LocalFormulaDataTitle.NotiBoardCheckUrlLive, LocalFormulaDataTitle.NotiBoardCheckUrlQA);
			return checkUrl.Length > 0 && checkUrl != LocalDataContainer.NotiBoardCheckUrl;
		}
	}
}
