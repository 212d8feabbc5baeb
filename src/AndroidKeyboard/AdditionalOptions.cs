namespace AndroidKeyboard
{
	/// <summary>Options of the Android soft keyboard that every text field opens with.</summary>
	public static class AdditionalOptions
	{
		/// <summary>The keyboard covers the screen with its own edit field.</summary>
		public static bool fullScreen;
		/// <summary>No word suggestions above the keys.</summary>
		public static bool noSuggestions;
	}
}
