/*
 * Defines integer codes for asking for a soft keyboard: a keyboard class, the variations and flags
 * that refine it, and how the view adjusts when the keyboard shows. Classes use the lowest hex
 * digit, variations the next one, and flags bits from 0x1000 upward, so a class, a variation and
 * flags can be OR'd into one int without overlapping.
 */
namespace AndroidKeyboard
{
	public enum KeyboardClass
	{
		TYPE_CLASS_TEXT 			= 		0x00000001,	
		TYPE_CLASS_NUMBER 			=		0x00000002,	
		TYPE_CLASS_PHONE 			=		0x00000003,	
		TYPE_CLASS_DATETIME 		=		0x00000004
	}

	/// <summary>
	/// Each flag is a single bit, so flags can be combined: TEXT 0x1 | PASSWORD 0x80 |
	/// NO_SUGGESTIONS 0x80000 gives 0x80081.
	/// </summary>
	public enum TYPE_TEXT_FLAG
	{
		None							=	0x00000000,
		TYPE_TEXT_FLAG_CAP_CHARACTERS	=	0x00001000,	
		TYPE_TEXT_FLAG_CAP_WORDS		=	0x00002000,	
		TYPE_TEXT_FLAG_CAP_SENTENCES	=	0x00004000,	
		TYPE_TEXT_FLAG_AUTO_CORRECT		=	0x00008000,	
		TYPE_TEXT_FLAG_AUTO_COMPLETE	=	0x00010000,	
		TYPE_TEXT_FLAG_MULTI_LINE		=	0x00020000,	
		TYPE_TEXT_FLAG_IME_MULTI_LINE	=	0x00040000,	
		TYPE_TEXT_FLAG_NO_SUGGESTIONS	=	0x00080000
	}

	/// <summary>
	/// Variations are multiples of 0x10 rather than single bits, so only one can be used at a time:
	/// 0x10 | 0x20 gives 0x30, which is EMAIL_SUBJECT.
	/// </summary>
	public enum TYPE_TEXT_VARIATION
	{
		TYPE_TEXT_VARIATION_NORMAL				=	0x00000000,
		TYPE_TEXT_VARIATION_URI					=	0x00000010,
		TYPE_TEXT_VARIATION_EMAIL_ADDRESS		=	0x00000020,	
		TYPE_TEXT_VARIATION_EMAIL_SUBJECT		=	0x00000030,	
		TYPE_TEXT_VARIATION_SHORT_MESSAGE		=	0x00000040,	
		TYPE_TEXT_VARIATION_LONG_MESSAGE		=	0x00000050,	
		TYPE_TEXT_VARIATION_PERSON_NAME			=	0x00000060,	
		TYPE_TEXT_VARIATION_POSTAL_ADDRESS		=	0x00000070,	
		TYPE_TEXT_VARIATION_PASSWORD			=	0x00000080,	
		TYPE_TEXT_VARIATION_VISIBLE_PASSWORD	=	0x00000090,	
		TYPE_TEXT_VARIATION_WEB_EDIT_TEXT		=	0x000000a0,	
		TYPE_TEXT_VARIATION_FILTER				=	0x000000b0,	
		TYPE_TEXT_VARIATION_PHONETIC			=	0x000000c0,
		TYPE_TEXT_VARIATION_WEB_EMAIL_ADDRESS	=	0x000000d0,	
		TYPE_TEXT_VARIATION_WEB_PASSWORD		=	0x000000e0
	}

	public enum TYPE_NUMBER_FLAG
	{
		None							=	0x00000000,
		TYPE_NUMBER_FLAG_SIGNED			=	0x00001000,	
		TYPE_NUMBER_FLAG_DECIMAL		=	0x00002000,	
		/// <summary>
		/// Has the same value 0 as None, so the two names compare equal.
		/// </summary>
		TYPE_NUMBER_VARIATION_NORMAL	=	0x00000000,	
		TYPE_NUMBER_VARIATION_PASSWORD	=	0x00000010,
	}

	public enum TYPE_DATETIME_VARIATION
	{
		TYPE_DATETIME_VARIATION_NORMAL			=	0x00000000,
		TYPE_DATETIME_VARIATION_DATE			=	0x00000010,	
		TYPE_DATETIME_VARIATION_TIME			=	0x00000020	
	}

	public enum InputAdjustType
	{
		SOFT_INPUT_ADJUST_PAN			=	0x00000000,	
		SOFT_INPUT_ADJUST_RESIZE		=	0x00000001	
	}

}// namespace AndroidKeyboard
