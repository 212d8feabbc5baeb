using UnityEngine;
using Assets.Script.Engine;

public class UniClipboard {
	private static IBoard _board;

	/// <summary>
	/// Created on first use and then reused; the Android clipboard on Android, EditorBoard elsewhere.
	/// </summary>
	private static IBoard board
	{
		get{
			if( _board == null ){
				if( Application.platform == RuntimePlatform.Android ){
					_board = new AndroidBoard();
				} else {
					_board = new EditorBoard();
				}
			}
			return _board;
		}
	}

	/// <summary>
	/// Sets to the specified clipboard.
	/// </summary>
	/// <param name="str">String.</param>
	public static void SetText( string str ){
		// Logs on every call, not only when debugging.
		Debug.Log("SetText");
		board.SetText( str );
	}

	/// <summary>
	/// Gets the text.
	/// </summary>
	/// <returns>The text.</returns>
	public static string GetText(){
		return board.GetText();
	}
}

internal class EditorBoard : IBoard {
	public void SetText( string str ){
		GUIUtility.systemCopyBuffer = str;
	}
	public string GetText(){
		return GUIUtility.systemCopyBuffer;
	}
}

/// <summary>
/// Android board.
/// </summary>
internal class AndroidBoard : IBoard {
	/// <summary>
	/// Clipboard static AndroidJavaClass.
	/// </summary>
	private AndroidJavaClass cb =
		new AndroidJavaClass( "jp.ne.donuts.uniclipboard.Clipboard" );

	/// <summary>
	/// Sets to the specified clipboard.
	/// </summary>
	/// <param name="str">String.</param>
	public void SetText( string str ){
		// The copied text itself is written to the log.
		Debug.Log( "Set Text At AndroidBoard: " + str );
		cb.CallStatic( "setText", str );
	}

	/// <summary>
	/// Gets the text.
	/// </summary>
	/// <returns>The text.</returns>
	public string GetText(){
		// Returns whatever the Java method gives back, which may be null.
		return cb.CallStatic<string>( "getText" );
	}
}
