namespace ServerLibrary.Packets
{
	/// <summary>
	/// Building the version of this client.
	/// </summary>
	public partial struct Version
	{
		/// <summary>
		/// Execute is this build's version string; dataVersion is the content data version.
		/// </summary>
		public Version(int dataVersion)
		{
			Execute = ExecuteVersion.GetVersionString();
			Data = dataVersion;
		}
	}
}
