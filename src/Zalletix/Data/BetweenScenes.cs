/*
 * Settings passed between scenes, kept as one dictionary saved under "BetweenScenes" through
 * MFPlayerPrefs. getDic loads it and adds any missing key with its default, so every listed key
 * can be read. setDic writes the whole dictionary back. Init saves stored values merged with the
 * defaults.
 */
using System.Collections.Generic;
using aldaTix.Std;

namespace Zalletix.Data
{
	/***************************************************************************
	 * シーン間で受け渡す設定
	 **************************************************************************/
	public static class BetweenScenes
	{
		/// <summary>
		/// The order must match Std.GameMode, because modes are compared as long numbers across the
		/// two enums.
		/// </summary>
		public enum GAME_MODE_TYPE { BASIC, CHALLENGE, DARK_AGES, HELL, TORIAGE, THE_ONE, UNDERSTANDING, SACRIFICE, RAINBOW, PRACTICE1, PRACTICE2, TUTORIAL }

		public static readonly string LANGUAGE = "language";
		public static readonly string GAME_MODE = "gameMode";
		public static readonly string PREVIOUS_SCENE = "previousScene";
		public static readonly string DECK_COUNT = "deckCount";
		public static readonly string EFFECT_DRAW = "effectDraw";
		public static readonly string SUB_TITLE = "subTitle";
		public static readonly string DISPLAY_DIRECTION = "displayDirection";
		public static readonly string VOICE = "voice";
		public static readonly string FIELD_INFO = "fieldInfo";
		public static readonly string SELECT_EVENT_CARD = "selectEventCard";
		public static readonly string GAME_START_TIME = "gameStartTime";
		public static readonly string GAME_CARD_USE_COUNT = "gameCardUseCount";
		public static readonly string GAME_DEAD_SHEEP_COUNT = "gameDeadSheepCount";

		// 読むキーはすべて既定値を持つ(Title.Startより先に読むシーンもある)
		static readonly Dictionary<string, object> DEFAULTS = new Dictionary<string, object> {
			{ LANGUAGE, LanguageType.JP },
			{ GAME_MODE, (long)GAME_MODE_TYPE.BASIC },
			{ PREVIOUS_SCENE, 0L },
			{ DECK_COUNT, 1L },
			{ EFFECT_DRAW, 1L },
			{ SUB_TITLE, 1L },
			{ DISPLAY_DIRECTION, 1L },
			{ VOICE, 1L },
			{ FIELD_INFO, 0L },
			{ SELECT_EVENT_CARD, string.Empty },
			{ GAME_START_TIME, 0L },
			{ GAME_CARD_USE_COUNT, 0L },
			{ GAME_DEAD_SHEEP_COUNT, 0L },
		};

		public static void Init ()
		{
			setDic (getDic ());
		}

		public static Dictionary<string, object> getDic ()
		{
			var dic = MFPlayerPrefs.getDic ("BetweenScenes", string.Empty);
			foreach (var kv in DEFAULTS) {
				if (!dic.ContainsKey (kv.Key)) {
					// Only missing keys are filled, and stored values are kept. Nothing is saved
					// until setDic runs.
					dic.Add (kv.Key, kv.Value);
				}
			}
			return dic;
		}

		public static void setDic (Dictionary<string, object> dic)
		{
			MFPlayerPrefs.setDic ("BetweenScenes", dic, string.Empty);
		}
	}
}
