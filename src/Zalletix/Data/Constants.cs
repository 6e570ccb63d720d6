/*
 * Numeric codes: language values as longs for BetweenScenes and as two enums, dialog row numbers,
 * and Setting.MODE. MODE's values must equal Std.GameMode positions: PRACTICE1 9, PRACTICE2 10 and
 * TUTORIAL 11.
 */
namespace Zalletix
{
	// BetweenScenes.LANGUAGE values
	public static class LanguageType
	{
		public const long JP = 0;
		public const long EN = 1;
		public const long CN = 2;
		public const long KR = 3;
	}

	public enum LANGUAGE { JP = 0, EN = 1, CN = 2, KR = 3 }

	/// <summary>
	/// Has no member for 0, so JP has no name here.
	/// </summary>
	public enum ELanguage { EN = 1, CN = 2, KO = 3 }

	// BetweenScenes.PREVIOUS_SCENE values
	public enum ScenesName { None = 0 }

	// rows of CSV/language
	public enum DIALOG_CONSTANT
	{
		TUTORIAL_1 = 21,
		PRACTICE_1 = 22,
		PRACTICE_1_ADD = 23,
		PRACTICE_2_ADD = 24,
		PRACTICE_3_STORY = 25,
		EVENT_CARD_1 = 26,
		EVENT_CARD_2 = 57,
		EVENT_CARD_3 = 58,
		EVENT_CARD_4 = 59,
		EVENT_CARD_5 = 60,
		EVENT_CARD_6 = 61,
	}
}

namespace Shephy.Setting
{
	// values of Shephy.Std.GameMode
	public enum MODE { CARD_SURVIVAL_TURN6 = 9, CARD_SURVIVAL_TURN18 = 10, TUTORIAL = 11 }
}
