/*
 * Drives the title screen. Start initializes the shared save, scene-transfer, break, payment and
 * achievement stores, picks the menus from the payment flag, picks a text column and font from the
 * stored language, and shows a banner when one can be read. Button handlers read and write the
 * BetweenScenes dictionary before changing scene, so the next scene can learn the game mode or the
 * scene to return to. _list_language, _language_type and _str_font_type are shared by the dialog
 * and mail handlers, and Start or LanguageOnClick must set them before those handlers run.
 */
using UnityEngine;
using aldaTix.Sound;
using aldaTix.Std;
using System.Collections;
using System.Collections.Generic;
using Zalletix.Data;
using Zalletix.Setting;
using UnityEngine.UI;
using Shephy;

using elteRo.Scene;

namespace Zalletix.Title
{
	public class Title : MonoBehaviour
	{
		
		[SerializeField]
		private DirectChangeScene _directChangeScene;

		[SerializeField]
		private GameObject _go_iDialog;

		[SerializeField]
		private GameObject _menu_title;
		[SerializeField]
		private GameObject _menu_titleplus;
		[SerializeField]
		private GameObject _bt_plus;
		[SerializeField]
		private GameObject _bt_recover;

		private Sound _sound;

		/// <summary>
		/// Rows of the language CSV, each mapping a column name such as "text" or "text_en" to a
		/// string. Handlers index rows 0 to 3 directly, so the file needs at least four rows.
		/// </summary>
		private List<Dictionary<string, string>> _list_language;
		/// <summary>
		/// Column key into the _list_language rows for the current language. Start and
		/// LanguageOnClick keep it in step with _str_font_type.
		/// </summary>
		private string _language_type;
		private string _str_font_type;

		[SerializeField]
		private ChangeLanguage _changeLanguage;

		[SerializeField]
		private string _email = "xxxxxxxxxx@publisher.example";

		[SerializeField]
		private BannerDownloader _bannerDownloader;

		[SerializeField]
		private Button _button_banner;

		[SerializeField]
		private Upgrade.BasicIAP _basicIAP;

		/// <summary>
		/// Guards the unlock block in Update so that it runs only on the first frame, once per
		/// instance of this component.
		/// </summary>
		private bool bOpenAchievement = false;

		/// <summary>
		/// Runs as a coroutine so the banner download can be awaited without blocking. Everything
		/// before the yield runs on the first frame.
		/// </summary>
		IEnumerator Start()
		{

			_sound = Sound.getInstance();

			// データ初期化
			Data.SaveData.Init();
			// The stores are initialized first because the reads below index keys such as IS_PAY
			// and LANGUAGE without checking that they exist.
			BetweenScenes.Init();
			BreakData.Init();
			PaymentData.Init();
			AchievementData.Init();


			// 課金済みなら制御
			var dic = PaymentData.getDic();
			// Values are unboxed as long, so the stores must hold boxed longs (1L); a boxed int
			// here would throw InvalidCastException. A paid player gets the plus menu instead of
			// the normal one, with no upgrade button.
			if ((long)dic[PaymentData.IS_PAY] == 1)
			{
				_menu_title.SetActive(false);
				_bt_plus.SetActive(false);
				_menu_titleplus.SetActive(true);
			}

			_sound.bgm("BGM/1_common", 1, 1);
			_list_language = CSVReader.getCSV("CSV/language");

			var dic_betweenscenes = BetweenScenes.getDic();
			// Japanese text and the JP/EN font are the defaults; any stored language other than
			// EN, KR or CN keeps them.
			_language_type = "text";
			_str_font_type = Std.FONT_PATH_JP_EN;
			if ((long)dic_betweenscenes[BetweenScenes.LANGUAGE] == LanguageType.EN)
			{
				_language_type = "text_en";
			}
			else if ((long)dic_betweenscenes[BetweenScenes.LANGUAGE] == LanguageType.KR)
			{
				_language_type = "text_kr";
				_str_font_type = Std.FONT_PATH_KR_CN;
			}
			else if ((long)dic_betweenscenes[BetweenScenes.LANGUAGE] == LanguageType.CN)
			{
				_language_type = "text_cn";
				_str_font_type = Std.FONT_PATH_KR_CN;
			}

			// The banner button stays hidden unless readImage succeeds. The download is skipped
			// when offline, but readImage is still called, and its result alone decides
			// visibility.
			_button_banner.gameObject.SetActive(false);
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				yield return _bannerDownloader.getBanner ();
			}
			if (_bannerDownloader.readImage ()) {
				_button_banner.gameObject.SetActive (true);
			}
		}

		void Update ()
		{
			if(bOpenAchievement == false)
			{
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_HELLO);
				bOpenAchievement = true;

				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_TUTORIAL_CLEAR);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_BASIC_CLEAR);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_CHALLENGE_CLEAR);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_CHALLENGE_CLEAR2);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_POSTLOVES_PROLOGUE);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_POSTLOVES_CLEAR1);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_POSTLOVES_CLEAR2);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_POSTLOVES_CLEAR3);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_POSTLOVES_CLEAR4);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_POSTLOVES_CLEAR5);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_POSTLOVES_CLEAR6);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_POSTLOVES_CLEAR7);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_POSTLOVES_EPILOGUE);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_CHALLENGE_ACHIEVESHEEP);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_CHALLENGE_ACHIEVESHEEP2);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_CHALLENGE_ACHIEVESHEEP3);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_TOTAL_ALIVESHEEP);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_TOTAL_ALIVESHEEP2);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_TOTAL_ALIVESHEEP3);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_TOTAL_DEADSHEEP);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_TOTAL_DEADSHEEP2);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_BESTHAND);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_BESTHAND2);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_BASIC_CLEARTIME);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_BASIC_CLEARTIME2);
				AchievementData.UnlockAchievement(AchievementData.ACHIEVEMENT_BASIC_CLEARTIME3);
			}
		}

		public void OnClick ()
		{
			var dicSave = SaveData.getDic();

			// FIRST_PLAY is a bit set. When the FIRST_PLAY_GAME bit is clear the game starts in
			// TUTORIAL mode; for example, a stored 0 gives 0 & FIRST_PLAY_GAME == 0, and the
			// method returns before break data is checked.
			if (((int)(long)dicSave[SaveData.FIRST_PLAY] & SaveData.FIRST_PLAY_GAME) == 0)
			{
				_sound.play("SE/ok");
				_sound.bgmStop(0.1f);

				Dictionary<string, object> dictionaryBetweenScenes = BetweenScenes.getDic();
				// GAME_MODE is stored as a long so that readers which unbox with a long cast
				// succeed.
				dictionaryBetweenScenes[BetweenScenes.GAME_MODE] = (long)Std.GameMode.TUTORIAL;
				BetweenScenes.setDic(dictionaryBetweenScenes);

				this._directChangeScene.changeScene("Game");

				return;
			}

			Dictionary<string, object> dictionaryBreak = BreakData.getDic();
			// Saved break data offers a choice. Button 0 stops the BGM and resumes Game with
			// whatever GAME_MODE BetweenScenes already holds; button 1 discards the data through
			// deleteBreakData.
			if ((long)dictionaryBreak[BreakData.IS_SAVE] == 1)
			{
				_sound.play("SE/dialog");
				// Rows 1 and 2 of the language table give the dialog title and body;
				// changeTextLine is applied to the body only.
				_go_iDialog.GetComponent<aldaTix.i.IDialog2>()
					.show(null)
					.setContentFont(0, _str_font_type)
					.setContent(0, _list_language[1][_language_type])
					.setContentFont(1, _str_font_type)
					.setContent(1, CSVReader.changeTextLine(_list_language[2][_language_type]))
					.setClickEvent(0, delegate {

						_sound.bgmStop(0.1f);

						_directChangeScene.changeScene("Game");
					})
					.setClickEvent(1, deleteBreakData);
			}
			else
			{
				_sound.play("SE/ok");
				this._directChangeScene.changeScene("StartMenu");
			}
		}

		/// <summary>
		/// Writes an empty dictionary over the break data, then calls BreakData.Init. OnClick later
		/// indexes IS_SAVE directly, so this method relies on Init to make that key readable again.
		/// </summary>
		private void deleteBreakData ()
		{
			Dictionary<string, object> dictionaryBreak = new Dictionary<string, object>();
			BreakData.setDic(dictionaryBreak);

			BreakData.Init();

			this._directChangeScene.changeScene("StartMenu");
		}

		public void RuleOnClick ()
		{
			_sound.play("SE/ok");

			Dictionary<string, object> dictionaryBetweenScenes = BetweenScenes.getDic();
			// PREVIOUS_SCENE tells the Rule scene where to return; it is stored as a long of
			// Rule.SceneNo.
			dictionaryBetweenScenes[BetweenScenes.PREVIOUS_SCENE] = (long)Rule.Rule.SceneNo.Title;
			BetweenScenes.setDic(dictionaryBetweenScenes);

			this._directChangeScene.changeScene("Rule");
		}

		public void LanguageOnClick()
		{
			_sound.play("SE/ok");

			// Language ids cycle through the four values 0 to 3; for example, 3 becomes 4, which
			// wraps to 0.
			var dict = BetweenScenes.getDic();
			var nowLanguage = (long)dict[BetweenScenes.LANGUAGE];
			nowLanguage++;
			if (nowLanguage >= 4)
			{
				nowLanguage = 0;
			}
			dict[BetweenScenes.LANGUAGE] = nowLanguage;
			BetweenScenes.setDic(dict);

			// Called only after setDic, so the stored id is already the new one.
			_changeLanguage.changeLanguage(-1);

			var num_language = (long)dict[BetweenScenes.LANGUAGE];
			// Ids outside LanguageType.JP..KR fall back to Japanese text and the JP/EN font; ids
			// inside that range are matched against the four LanguageType cases.
			if( num_language >= LanguageType.JP && num_language <= LanguageType.KR )
			{
				switch (num_language)
				{
				case LanguageType.EN:
					_language_type = "text_en";
					_str_font_type = Std.FONT_PATH_JP_EN;
					break;

				case LanguageType.JP:
					_language_type = "text";
					_str_font_type = Std.FONT_PATH_JP_EN;
					break;

				case LanguageType.KR:
					_language_type = "text_kr";
					_str_font_type = Std.FONT_PATH_KR_CN;
					break;

				case LanguageType.CN:
					_language_type = "text_cn";
					_str_font_type = Std.FONT_PATH_KR_CN;
					break;
				}
			}
			else
			{
				_language_type = "text";
				_str_font_type = Std.FONT_PATH_JP_EN;
			}
			// The purchase component keeps its own text column and font, so it must be told of
			// each change or its dialogs stay in the old language.
			_basicIAP.ChangeLanguage((long)dict[BetweenScenes.LANGUAGE]);
		}

		/// <summary>
		/// Sets BASIC mode before loading Game, in the same way the tutorial path in OnClick sets
		/// TUTORIAL.
		/// </summary>
		private void jump ()
		{
			Dictionary<string, object> dictionaryBetweenScenes = BetweenScenes.getDic();
			dictionaryBetweenScenes[BetweenScenes.GAME_MODE] = (long)Std.GameMode.BASIC;
			BetweenScenes.setDic(dictionaryBetweenScenes);

			this._directChangeScene.changeScene("Game");
		}

		public void SendMailOnClick()
		{
			_sound.play("SE/ok");

			// The body starts with two newlines, then row 3's text, then the device model, device
			// name, OS and app version.
			var body = System.Environment.NewLine + System.Environment.NewLine + _list_language[3][_language_type];


			var subject = _list_language[0][_language_type];
			body += System.Environment.NewLine + System.Environment.NewLine;
			body += "MODEL : " + SystemInfo.deviceModel + System.Environment.NewLine;
			body += "NAME : " + SystemInfo.deviceName + System.Environment.NewLine;
			body += "OS      : " + SystemInfo.operatingSystem + System.Environment.NewLine;
			body += "VERSION : " + Application.version + System.Environment.NewLine;
			// Both parts are percent-encoded before the mailto URI is built. Spaces become %20 and
			// newline characters become %0A or %0D, so that characters such as & or ? in the text
			// cannot break the query.
			body = System.Uri.EscapeDataString(body);
			subject = System.Uri.EscapeDataString(subject);

			Application.OpenURL("mailto:" + _email + "?subject=" + subject + "&body=" + body);
		}

		public void OnClick_banner()
		{
			_sound.play("SE/ok");

			// Opens a fixed information page through the platform's URL handler.
			Application.OpenURL("http://www.publisher.example/shephy/shephy_info.html");
		}

		public void OnClick_Upgrade()
		{
			_sound.play("SE/ok");

			var dictionaryBetweenScenes = BetweenScenes.getDic();
			// Records Title as the return target so that Upgrade.OnClickBack comes back here.
			dictionaryBetweenScenes[BetweenScenes.PREVIOUS_SCENE] = (long)Upgrade.Upgrade.SceneNo.Title;
			BetweenScenes.setDic(dictionaryBetweenScenes);

			this._directChangeScene.changeScene("Upgrade");
		}
	}
}
