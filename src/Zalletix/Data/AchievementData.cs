using System.Collections.Generic;
using UnityEngine;
using aldaTix.Std;
using Zalletix.PopupWindow;

namespace Zalletix.Data
{
	/***************************************************************************
	 * 実績データ (0:未解除 1:解除)
	 **************************************************************************/
	public static class AchievementData
	{
		public static readonly string ACHIEVEMENT_HELLO = "hello";
		public static readonly string ACHIEVEMENT_TUTORIAL_CLEAR = "tutorialClear";
		public static readonly string ACHIEVEMENT_BASIC_CLEAR = "basicClear";
		public static readonly string ACHIEVEMENT_CHALLENGE_CLEAR = "challengeClear";
		public static readonly string ACHIEVEMENT_CHALLENGE_CLEAR2 = "challengeClear2";
		public static readonly string ACHIEVEMENT_POSTLOVES_PROLOGUE = "postlovesPrologue";
		public static readonly string ACHIEVEMENT_POSTLOVES_CLEAR1 = "postlovesClear1";
		public static readonly string ACHIEVEMENT_POSTLOVES_CLEAR2 = "postlovesClear2";
		public static readonly string ACHIEVEMENT_POSTLOVES_CLEAR3 = "postlovesClear3";
		public static readonly string ACHIEVEMENT_POSTLOVES_CLEAR4 = "postlovesClear4";
		public static readonly string ACHIEVEMENT_POSTLOVES_CLEAR5 = "postlovesClear5";
		public static readonly string ACHIEVEMENT_POSTLOVES_CLEAR6 = "postlovesClear6";
		public static readonly string ACHIEVEMENT_POSTLOVES_CLEAR7 = "postlovesClear7";
		public static readonly string ACHIEVEMENT_POSTLOVES_EPILOGUE = "postlovesEpilogue";
		public static readonly string ACHIEVEMENT_CHALLENGE_ACHIEVESHEEP = "challengeAchieveSheep";
		public static readonly string ACHIEVEMENT_CHALLENGE_ACHIEVESHEEP2 = "challengeAchieveSheep2";
		public static readonly string ACHIEVEMENT_CHALLENGE_ACHIEVESHEEP3 = "challengeAchieveSheep3";
		public static readonly string ACHIEVEMENT_TOTAL_ALIVESHEEP = "totalAliveSheep";
		public static readonly string ACHIEVEMENT_TOTAL_ALIVESHEEP2 = "totalAliveSheep2";
		public static readonly string ACHIEVEMENT_TOTAL_ALIVESHEEP3 = "totalAliveSheep3";
		public static readonly string ACHIEVEMENT_TOTAL_DEADSHEEP = "totalDeadSheep";
		public static readonly string ACHIEVEMENT_TOTAL_DEADSHEEP2 = "totalDeadSheep2";
		public static readonly string ACHIEVEMENT_BESTHAND = "bestHand";
		public static readonly string ACHIEVEMENT_BESTHAND2 = "bestHand2";
		public static readonly string ACHIEVEMENT_BASIC_CLEARTIME = "basicClearTime";
		public static readonly string ACHIEVEMENT_BASIC_CLEARTIME2 = "basicClearTime2";
		public static readonly string ACHIEVEMENT_BASIC_CLEARTIME3 = "basicClearTime3";
		public static readonly string ACHIEVEMENT_GALLERY_COMPLETE = "galleryComplete";

		public static readonly int BASIC_CLEARTIME = 30;	// 分
		public static readonly int BASIC_CLEARTIME2 = 20;
		public static readonly int BASIC_CLEARTIME3 = 10;
		public static readonly int BESTHAND = 20;	// 使用カード枚数
		public static readonly int BESTHAND2 = 15;
		public static readonly int CHALLENGE_ACHIEVESHEEP = 1000;
		public static readonly int CHALLENGE_ACHIEVESHEEP2 = 2000;
		public static readonly int CHALLENGE_ACHIEVESHEEP3 = 3000;
		public static readonly int CHALLENGE_CLEAR_NUM2 = 10;
		public static readonly int TOTAL_ALIVESHEEP = 10000;
		public static readonly int TOTAL_ALIVESHEEP2 = 50000;
		public static readonly int TOTAL_ALIVESHEEP3 = 100000;
		public static readonly int TOTAL_DEADSHEEP = 1000;
		public static readonly int TOTAL_DEADSHEEP2 = 10000;

		public static readonly string POPUP_PATH = "Scene/Common/Popup_Achievement";

		private static Popup_Achievement _popup;

		/// <summary>
		/// Init seeds only the names in this list, so a new achievement must be added here as well
		/// as declared above.
		/// </summary>
		public static List<string> GetAchievementNameList ()
		{
			return new List<string> {
				ACHIEVEMENT_HELLO, ACHIEVEMENT_TUTORIAL_CLEAR, ACHIEVEMENT_BASIC_CLEAR, ACHIEVEMENT_CHALLENGE_CLEAR, ACHIEVEMENT_CHALLENGE_CLEAR2,
				ACHIEVEMENT_POSTLOVES_PROLOGUE, ACHIEVEMENT_POSTLOVES_CLEAR1, ACHIEVEMENT_POSTLOVES_CLEAR2, ACHIEVEMENT_POSTLOVES_CLEAR3,
				ACHIEVEMENT_POSTLOVES_CLEAR4, ACHIEVEMENT_POSTLOVES_CLEAR5, ACHIEVEMENT_POSTLOVES_CLEAR6, ACHIEVEMENT_POSTLOVES_CLEAR7,
				ACHIEVEMENT_POSTLOVES_EPILOGUE, ACHIEVEMENT_CHALLENGE_ACHIEVESHEEP, ACHIEVEMENT_CHALLENGE_ACHIEVESHEEP2, ACHIEVEMENT_CHALLENGE_ACHIEVESHEEP3,
				ACHIEVEMENT_TOTAL_ALIVESHEEP, ACHIEVEMENT_TOTAL_ALIVESHEEP2, ACHIEVEMENT_TOTAL_ALIVESHEEP3, ACHIEVEMENT_TOTAL_DEADSHEEP,
				ACHIEVEMENT_TOTAL_DEADSHEEP2, ACHIEVEMENT_BESTHAND, ACHIEVEMENT_BESTHAND2, ACHIEVEMENT_BASIC_CLEARTIME,
				ACHIEVEMENT_BASIC_CLEARTIME2, ACHIEVEMENT_BASIC_CLEARTIME3, ACHIEVEMENT_GALLERY_COMPLETE,
			};
		}

		public static void Init ()
		{
			var dic = getDic ();
			foreach (var name in GetAchievementNameList ()) {
				if (!dic.ContainsKey (name)) {
					// Missing names start at 0 and unlocked ones keep their 1, so existing saves
					// gain new achievements without losing progress.
					dic.Add (name, (long)0);
				}
			}
			setDic (dic);
		}

		public static bool IsUnlockAchievement (string name)
		{
			// Values must be boxed longs, because the cast throws for any other type. A name that
			// Init has not yet seeded throws KeyNotFoundException.
			return (long)getDic ()[name] == 1;
		}

		// 初回の解除だけポップアップを出す
		public static void UnlockAchievement (string name)
		{
			// An achievement that is already unlocked gets no save and no popup.
			if (IsUnlockAchievement (name)) {
				return;
			}
			var dic = getDic ();
			dic[name] = (long)1;
			// The unlock is saved before any UI work, so it sticks even when no Canvas exists and
			// the popup is skipped.
			setDic (dic);

			var canvas = GameObject.Find ("Canvas");
			if (canvas == null) {
				return;
			}
			// The popup is created once and reused. Unity's null check is also true for a
			// destroyed object, so a new popup is made after the old one is destroyed with its
			// scene.
			if (_popup == null) {
				_popup = Object.Instantiate (Resources.Load<GameObject> (POPUP_PATH)).GetComponent<Popup_Achievement> ();
				_popup.SetCanvas (canvas.GetComponent<Canvas> ());
			}
			_popup.SetText (name);
			// A window that is already on screen only gets its text changed.
			if (!_popup.IsShowWindow ()) {
				_popup.StartShowWindow ();
			}
		}

		public static Dictionary<string, object> getDic ()
		{
			return MFPlayerPrefs.getDic ("AchievementData", string.Empty);
		}

		public static void setDic (Dictionary<string, object> dic)
		{
			MFPlayerPrefs.setDic ("AchievementData", dic, string.Empty);
		}
	}
}
