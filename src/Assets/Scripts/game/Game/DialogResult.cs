/*
 * Fills in and shows the end-of-game result dialog from the shared per-run data (BetweenScenes)
 * and the persistent save data (SaveData). setContent is the one entry point: it hides every
 * result panel, works out the live and dead sheep counts, then turns on the single panel that fits
 * the game mode and the win/loss flag. Along the way it updates best times, best card counts,
 * scores and clear counters, and unlocks achievements. Saving only happens at the end of
 * setContent, under a separate condition. The OnClick handlers change scenes or post to Twitter
 * using the paper object and tweet text that setContent stored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Zalletix.Data;
using Shephy;
using GameMode = Shephy.Std.GameMode;
using elteRo.Scene;
using Zalletix.PostLoves;
using aldaTix.Sound;

namespace Zalletix.Game
{
	/// <summary>
	/// Must be given setContent before any button is pressed, because the click handlers rely on
	/// _go_paper and _twitterMessage being set there.
	/// </summary>
	public class DialogResult : MonoBehaviour
	{
		/**
 		*	Inspector属性
 		*/
		[SerializeField] private GameObject _go_basic;
		/// <summary>
		/// The basic, challenge, lose, post-loves and practice panels are mutually exclusive.
		/// setContent hides all of them first and then activates at most one.
		/// </summary>
		[SerializeField] private GameObject _go_challenge;
		[SerializeField] private GameObject _go_lose;
		[SerializeField] private GameObject _go_postLoves;
		[SerializeField] private GameObject _go_practice;
		[SerializeField] private GameObject _go_resultEffect;

		// 基本
		[SerializeField] private Text _text_basicTime;
		[SerializeField] private Text _text_basicCardCount;
		[SerializeField] private Text _text_basicBestRecord;
		[SerializeField] private Text _text_basicLiveSheepCount;
		[SerializeField] private Text _text_basicDeadSheepCount;

		// チャレンジ
		[SerializeField] private Text _text_challengeTime;
		[SerializeField] private Text _text_challengeScore;
		[SerializeField] private Text _text_challengeBestRecord;
		[SerializeField] private Text _text_challengeLiveSheepCount;
		[SerializeField] private Text _text_challengeDeadSheepCount;

		// 負け
		[SerializeField] private Text _text_loseComment;
		[SerializeField] private Text _text_loseDeadSheepCount;

		// サイドストーリー
		[SerializeField] private Text _text_postLovesTitle;
		[SerializeField] private Text _text_postLovesTime;
		[SerializeField] private Text _text_postLovesLiveSheepCount;
		[SerializeField] private Text _text_postLovesDeadSheepCount;
		[SerializeField] private Text _text_postLovesLose;
		[SerializeField] private Text _text_postLovesBestRecord;

		// 練習
		[SerializeField] private Text _text_practiceTime;
		[SerializeField] private Text _text_practiceCardCount;
		[SerializeField] private Text _text_practiceLiveSheepCount;
		[SerializeField] private Text _text_practiceDeadSheepCount;

		[SerializeField] private Image _image_postLovesThumbnail;
		[SerializeField] private Image _image_result;
		[SerializeField] private Image _image_postLovesCheck;

		[SerializeField] private Button _button_postLoves;

		[SerializeField] private DirectChangeScene _directChangeScene;
		/// <summary>
		/// Swapped into _image_result on any loss. The win sprite is captured from that image on
		/// the first call so that it can be put back later.
		/// </summary>
		[SerializeField] private Sprite _sprite_lose;
		[SerializeField] private Button _button_yes;
		[SerializeField] private GameObject _go_color_win;
		[SerializeField] private GameObject _go_color_lose;
		[SerializeField] private GameObject _go_line;
		/// <summary>
		/// Extra objects that are hidden only when a post-loves stage is lost.
		/// </summary>
		[SerializeField] private GameObject[] _go_postLovesLoseNoDispText;
		/// <summary>
		/// Not serialized: it is filled from _image_result's starting sprite on the first
		/// setContent call, before any loss can overwrite that sprite.
		/// </summary>
		private Sprite _sprite_win;
		/// <summary>
		/// Loaded once and then reused across calls, together with the column name and font path
		/// below, so a language change between calls is not picked up.
		/// </summary>
		private List<Dictionary<string,string>> _list_language;
		private string _language_type;
		private string _strFontType;
		/// <summary>
		/// Set by setContent and destroyed by every navigation handler before it leaves the scene.
		/// </summary>
		private GameObject _go_paper;

		[SerializeField] private GameObject _go_upgrade;
		[SerializeField] private GameObject _go_twitter;
		/// <summary>
		/// Reset to empty on each setContent call. It is filled only on wins in basic, challenge or
		/// post-loves modes, which keeps OnClick_twitter inert in every other case.
		/// </summary>
		private string _twitterMessage;

		void Start()
		{}

		void Update()
		{}

		/**
		 * クリック
		 */
		public void OnClick_retry ()
		{
			Sound.getInstance ().play ("SE/ok");
			// Releases the object handed to setContent before the scene change. The null check
			// covers a click that comes before setContent has run.
			if (this._go_paper != null) {
				DestroyObject(this._go_paper);
			}
			this._directChangeScene.changeScene("Game");
		}

		public void OnClick_stop ()
		{
			Sound.getInstance ().play ("SE/ng");
			if (this._go_paper != null) {
				DestroyObject(this._go_paper);
			}
			this._directChangeScene.changeScene("StartMenu");
		}

		public void OnClick_postLoves ()
		{
			if (this._go_paper != null) {
				DestroyObject(this._go_paper);
			}
			this._directChangeScene.changeScene("PostLoves");
		}

		public void OnClick_upgrade ()
		{
			Sound.getInstance ().play ("SE/ok");
			if (this._go_paper != null) {
				DestroyObject(this._go_paper);
			}
			this._directChangeScene.changeScene("Upgrade");
		}

		public void OnClick_twitter ()
		{
			// Practice runs and losses leave the message empty, so nothing is sent for them. The
			// text is URL-escaped because it is built from localized strings and formatted times.
			if (this._twitterMessage != string.Empty) {
				Sound.getInstance ().play ("SE/ok");
				Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(this._twitterMessage));
			}
		}

		/// <summary>
		/// isGameOver picks the loss path and paper is kept for later destruction. Values read from
		/// the two dictionaries are boxed longs, so int fields are read as (int)(long): a direct
		/// unbox to int would throw InvalidCastException.
		/// </summary>
		public void setContent (bool isGameOver, GameObject paper)
		{
			// Runs only the first time, while the image still shows its designer-set win sprite.
			if (this._sprite_win == null) {
				this._sprite_win = this._image_result.sprite;
			}
			Dictionary<string, object> _dic_saveData = SaveData.getDic ();
			Dictionary<string, object> _dic_betweenScenes = BetweenScenes.getDic ();
			GameMode gameMode = (GameMode)((long)_dic_betweenScenes [BetweenScenes.GAME_MODE]);

			// Clearing the message here keeps text from an earlier call from leaking into a result
			// that sets none.
			this._twitterMessage = string.Empty;

			// 初期化
			this._go_basic.SetActive (false);
			this._go_challenge.SetActive (false);
			this._go_lose.SetActive (false);
			this._go_postLoves.SetActive (false);
			this._go_practice.SetActive (false);
			this._go_twitter.SetActive(false);

			this._button_postLoves.gameObject.SetActive (false);
			// The line object appears only for a finished (not lost) game.
			if (! isGameOver) {
				this._go_line.SetActive (true);
			} else {
				this._go_line.SetActive(false);
			}
			this._go_paper = paper;

			this._button_yes.interactable = true;

			// Decides whether the yes button is shown. It starts true, and is cleared on a first
			// play, on mode value 11, or for a non-paying player with no game counted today.
			bool isAnim = true;

			// 決済情報
			Dictionary<string, object> _dic_paymentData = PaymentData.getDic ();

			// A zero FIRST_PLAY_GAME bit in the FIRST_PLAY flags means the game has never been
			// played before.
			if (((int)(long)_dic_saveData [SaveData.FIRST_PLAY] & SaveData.FIRST_PLAY_GAME) == 0) {
				// 初プレイ
				isAnim = false;
			} else {
				if ((int)(long)_dic_betweenScenes [BetweenScenes.GAME_MODE] == 11) {
					// チュートリアル
					isAnim = false;
				}
			}

			// 課金誘導
			this._go_upgrade.SetActive(false);
			// Only non-paying players (IS_PAY other than 1) see the upgrade prompt. It appears
			// when GameController._navigationCount is zero or the mode value is 11.
			if ((long)_dic_paymentData [PaymentData.IS_PAY] != 1) {
				if (GameController._navigationCount == 0) {
					this._go_upgrade.SetActive (true);
				} else if ((int)(long)_dic_betweenScenes [BetweenScenes.GAME_MODE] == 11) {
					// チュートリアル
					this._go_upgrade.SetActive (true);
				}

				// A non-paying player whose ONEDAY_GAME_COUNT is still below 1 also loses the yes
				// button.
				if ((long)_dic_saveData [SaveData.ONEDAY_GAME_COUNT] < 1) {
					isAnim = false;
				}
			}
			this._button_yes.gameObject.SetActive (isAnim);

			// Chooses the CSV column for the current language and its font. JP and any unlisted
			// language keep the defaults, "text" with the JP/EN font, while KR and CN share one
			// font path.
			if (this._list_language == null) {
				this._list_language = aldaTix.Std.CSVReader.getCSV("CSV/language");
				this._language_type = "text";
				this._strFontType = Std.FONT_PATH_JP_EN;
				if ((long)_dic_betweenScenes[BetweenScenes.LANGUAGE] == LanguageType.EN) {
					this._language_type = "text_en";
				}
				else if ((long)_dic_betweenScenes[BetweenScenes.LANGUAGE] == LanguageType.KR) {
					this._language_type = "text_kr";
					this._strFontType = Std.FONT_PATH_KR_CN;
				}
				else if ((long)_dic_betweenScenes[BetweenScenes.LANGUAGE] == LanguageType.CN) {
					this._language_type = "text_cn";
					this._strFontType = Std.FONT_PATH_KR_CN;
				}
			}

			// 生存している羊の総数
			List<CardSheep> _list_fieldCard = ManagerField.getCopyFieldCard ();
			// Live sheep are the sum of CardSheep.getNum for each field card's group, not the
			// number of field cards. An empty field gives 0.
			int aliveSheepCount = 0;
			foreach (CardSheep tmp in _list_fieldCard) {
				aliveSheepCount += CardSheep.getNum (tmp.group);
			}

			// 死んだ羊の総数
			long deadSheepCount = (long) _dic_betweenScenes [BetweenScenes.GAME_DEAD_SHEEP_COUNT];
			// The run's dead sheep are added to the lifetime total on every call, win or lose, but
			// that total is only written back by the SaveData.setDic call at the end.
			_dic_saveData [SaveData.DEAD_SHEEP_COUNT] = (long)_dic_saveData [SaveData.DEAD_SHEEP_COUNT] + deadSheepCount;

			if (!isGameOver && gameMode == GameMode.BASIC) {
				this._go_basic.SetActive (true);

				DateTime _dt_now = System.DateTime.Now;

				// Elapsed time comes from DateTime.Now ticks minus the stored start ticks. The
				// same calculation is repeated in the challenge, practice and post-loves branches.
				long _long_diff = _dt_now.Ticks - (long)_dic_betweenScenes [BetweenScenes.GAME_START_TIME];
				TimeSpan _ts = new TimeSpan (_long_diff);
				this._text_basicBestRecord.gameObject.SetActive(false);

				long basicPlayTime = (long)_dic_saveData [SaveData.BASIC_PLAY_TIME];

				bool _isUpdateBest = false;
				// Lower times are better, and a stored 0 means no record yet, so the first clear
				// always counts as a new best. For example, stored 300 with a 250 s run gives a
				// new best of 250.
				if (basicPlayTime > (long)_ts.TotalSeconds || basicPlayTime == 0) {
					_isUpdateBest = true;
				}

				if (_isUpdateBest) {
					this._text_basicBestRecord.gameObject.SetActive(true);
					_dic_saveData [SaveData.BASIC_PLAY_TIME] = (long)_ts.TotalSeconds;
				}

				string _str_time = string.Empty;
				// Time format: for 125 s, TotalMinutes 2.08 truncates to 2, leaving 125-120 = 5 s,
				// so the text is "2" + row 8 + "5" + row 9. Under a minute (45 s) the minute part
				// is skipped, giving "45" + row 9.
				long _time_sec = (long)_ts.TotalSeconds;
				if ((long)_ts.TotalMinutes != 0) {
					_str_time = (long)_ts.TotalMinutes + this._list_language[8][this._language_type];
					_time_sec = (long)_ts.TotalSeconds - (long)_ts.TotalMinutes * 60;
				}

				if (_isUpdateBest) {
					// 実績解除
					if ((long)_ts.TotalSeconds <= AchievementData.BASIC_CLEARTIME * 60) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_BASIC_CLEARTIME);		// タイムアタック
					}

					if ((long)_ts.TotalSeconds <= AchievementData.BASIC_CLEARTIME2 * 60) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_BASIC_CLEARTIME2);		// タイムアタック
					}

					if ((long)_ts.TotalSeconds <= AchievementData.BASIC_CLEARTIME3 * 60) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_BASIC_CLEARTIME3);		// タイムアタック
					}
				}
				this._text_basicTime.font = Std.getFontFile(this._strFontType);
				this._text_basicTime.text = _str_time + _time_sec + this._list_language[9][this._language_type];

				long cardCount = (long)_dic_betweenScenes [BetweenScenes.GAME_CARD_USE_COUNT];

				// Fewer cards is better and 0 means unset. This check is independent of the time
				// check, so either can turn on the best-record label.
				if (cardCount < (long)_dic_saveData [SaveData.BASIC_USE_CARD] || (long)_dic_saveData [SaveData.BASIC_USE_CARD] == 0) {

					this._text_basicBestRecord.gameObject.SetActive (true);
					_dic_saveData [SaveData.BASIC_USE_CARD] = cardCount;

					if (cardCount <= AchievementData.BESTHAND) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_BESTHAND);
					}

					if (cardCount <= AchievementData.BESTHAND2) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_BESTHAND2);
					}
				}

				this._text_basicCardCount.font = Std.getFontFile(this._strFontType);
				this._text_basicCardCount.text = cardCount.ToString ();

				this._text_basicLiveSheepCount.font = Std.getFontFile(this._strFontType);
				this._text_basicLiveSheepCount.text = aliveSheepCount.ToString ();

				this._text_basicDeadSheepCount.font = Std.getFontFile(this._strFontType);
				this._text_basicDeadSheepCount.text = deadSheepCount.ToString ();

				// 保存
				_dic_saveData [SaveData.BASIC_MODE_CLEAR] = (long)_dic_saveData [SaveData.BASIC_MODE_CLEAR] + 1;

				// The tweet is language row 44, then the displayed time text, then row 43.
				this._twitterMessage = this._list_language[44][this._language_type] + this._text_basicTime.text + this._list_language[43][this._language_type];
				this._go_twitter.SetActive(true);
			}

			// チャレンジ
			if (!isGameOver && gameMode == GameMode.CHALLENGE) {
				this._go_challenge.SetActive(true);
				this._text_challengeBestRecord.gameObject.SetActive(false);

				DateTime _dt_now = System.DateTime.Now;

				long _long_diff = _dt_now.Ticks - (long)_dic_betweenScenes [BetweenScenes.GAME_START_TIME];
				TimeSpan _ts = new TimeSpan (_long_diff);

				long _challengePlayTime = (long)_dic_saveData [SaveData.CHALLENGE_PLAY_TIME];
				// Same lower-is-better time rule as in basic mode, with 0 meaning unset.
				if (_challengePlayTime > (long)_ts.TotalSeconds || _challengePlayTime == 0) {
					this._text_challengeBestRecord.gameObject.SetActive(true);
					_dic_saveData [SaveData.CHALLENGE_PLAY_TIME] = (long)_ts.TotalSeconds;
				}

				string _str_time = string.Empty;
				long _time_sec = (long)_ts.TotalSeconds;
				if ((long)_ts.TotalMinutes != 0) {
					_str_time = (long)_ts.TotalMinutes + this._list_language[8][this._language_type];
					_time_sec = (long)_ts.TotalSeconds - (long)_ts.TotalMinutes * 60;
				}
				this._text_challengeTime.font = Std.getFontFile(this._strFontType);
				this._text_challengeTime.text = _str_time + _time_sec + this._list_language[9][this._language_type];

				// A higher live count is better. The stored score starts at 0, so any run with at
				// least one live sheep sets it. Score achievements are checked only when a new
				// best is set.
				if (aliveSheepCount > (long)_dic_saveData [SaveData.CHALLENGE_SCORE]) {
					this._text_challengeBestRecord.gameObject.SetActive(true);
					_dic_saveData [SaveData.CHALLENGE_SCORE] = (long)aliveSheepCount;
					if (aliveSheepCount >= AchievementData.CHALLENGE_ACHIEVESHEEP) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_CHALLENGE_ACHIEVESHEEP);		// 最大羊数
					}
					if (aliveSheepCount >= AchievementData.CHALLENGE_ACHIEVESHEEP2) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_CHALLENGE_ACHIEVESHEEP2);		// 最大羊数
					}
					if (aliveSheepCount >= AchievementData.CHALLENGE_ACHIEVESHEEP3) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_CHALLENGE_ACHIEVESHEEP3);		// 最大羊数
					}
				}

				this._text_challengeScore.font = Std.getFontFile(this._strFontType);
				this._text_challengeScore.text = aliveSheepCount.ToString ();

				this._text_challengeLiveSheepCount.font = Std.getFontFile(this._strFontType);
				this._text_challengeLiveSheepCount.text = aliveSheepCount.ToString ();

				this._text_challengeDeadSheepCount.font = Std.getFontFile(this._strFontType);
				this._text_challengeDeadSheepCount.text = deadSheepCount.ToString ();


				// 保存
				_dic_saveData [SaveData.CHALLENGE_MODE_CLEAR] = (long)_dic_saveData [SaveData.CHALLENGE_MODE_CLEAR] + 1;

				// The clear counter is increased first, so the run that reaches
				// CHALLENGE_CLEAR_NUM2 is the one that unlocks it.
				if ((long)_dic_saveData [SaveData.CHALLENGE_MODE_CLEAR] >= AchievementData.CHALLENGE_CLEAR_NUM2) {
					AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_CHALLENGE_CLEAR2);		// 終了
				}

				// The tweet is row 45, the live sheep count, then row 43.
				this._twitterMessage = this._list_language[45][this._language_type] + aliveSheepCount.ToString() + this._list_language[43][this._language_type];
				this._go_twitter.SetActive(true);
			}

			// Practice shows time, cards and sheep but records no best and sets no tweet. It is
			// also left out of saving at the end.
			if (!isGameOver ) {
				// 練習
				if (gameMode == GameMode.PRACTICE1 || gameMode == GameMode.PRACTICE2) {
					this._go_practice.SetActive (true);

					DateTime _dt_now = System.DateTime.Now;

					long _long_diff = _dt_now.Ticks - (long)_dic_betweenScenes [BetweenScenes.GAME_START_TIME];
					TimeSpan _ts = new TimeSpan (_long_diff);
	
					string _str_time = string.Empty;
					long _time_sec = (long)_ts.TotalSeconds;
					if ((long)_ts.TotalMinutes != 0) {
						_str_time = (long)_ts.TotalMinutes + this._list_language[8][this._language_type];
						_time_sec = (long)_ts.TotalSeconds - (long)_ts.TotalMinutes * 60;
					}

					this._text_practiceTime.font = Std.getFontFile(this._strFontType);
					this._text_practiceTime.text = _str_time + _time_sec + this._list_language[9][this._language_type];

					long cardCount = (long)_dic_betweenScenes [BetweenScenes.GAME_CARD_USE_COUNT];

					this._text_practiceCardCount.font = Std.getFontFile(this._strFontType);
					this._text_practiceCardCount.text = cardCount.ToString ();

					this._text_practiceLiveSheepCount.font = Std.getFontFile(this._strFontType);
					this._text_practiceLiveSheepCount.text = aliveSheepCount.ToString ();

					this._text_practiceDeadSheepCount.font = Std.getFontFile(this._strFontType);
					this._text_practiceDeadSheepCount.text = deadSheepCount.ToString ();
				}
			}
	
			// Any mode not listed here counts as a post-loves stage. This test does not look at
			// isGameOver, so such stages show their own panel whether they are won or lost.
			bool _isPostLoves = true;

			if (gameMode == GameMode.BASIC) {
				_isPostLoves = false;
			} else if (gameMode == GameMode.CHALLENGE) {
				_isPostLoves = false;
			} else if (gameMode == GameMode.PRACTICE1) {
				_isPostLoves = false;
			} else if (gameMode == GameMode.PRACTICE2) {
				_isPostLoves = false;
			} else if (gameMode == GameMode.TUTORIAL) {
				_isPostLoves = false;
			}
				
			if (_isPostLoves) {
				this._button_postLoves.gameObject.SetActive (true);

				this._go_postLoves.SetActive (true);
				this._image_postLovesThumbnail.gameObject.SetActive (false);
				this._text_postLovesTitle.gameObject.SetActive (false);
				this._image_postLovesCheck.gameObject.SetActive (false);
				this._text_postLovesTime.gameObject.SetActive (false);
				this._text_postLovesBestRecord.gameObject.SetActive (false);

				List<Dictionary<string,string>> _list_postLoves = aldaTix.Std.CSVReader.getCSV("CSV/postLoves");
				// The stage row is found by matching the CSV "id" column to the mode's integer
				// value.
				Dictionary<string,string> _dic_postLoves = aldaTix.Std.CSVReader.getRaw(_list_postLoves, "id", ((int)gameMode).ToString ());

				if (!isGameOver) {
					this._image_postLovesThumbnail.gameObject.SetActive (true);
					this._text_postLovesTitle.gameObject.SetActive (true);
					this._image_postLovesCheck.gameObject.SetActive (true);
					this._text_postLovesLose.gameObject.SetActive (false);
					this._text_postLovesTime.gameObject.SetActive (true);

					// Thumbnails are indexed from zero, one below the mode value.
					this._image_postLovesThumbnail.sprite = PostLovesScrollView.getThumbnailSprite ((int)gameMode - 1);
					this._text_postLovesTitle.font = Std.getFontFile(this._strFontType);
					switch ((int)(long)_dic_betweenScenes [BetweenScenes.LANGUAGE]) {
					case (int)LanguageType.EN:
						this._text_postLovesTitle.text = _dic_postLoves ["title_en"];
						break;
					case (int)LanguageType.JP:
						this._text_postLovesTitle.text = _dic_postLoves ["title"];
						break;
					case (int)LanguageType.KR:
						this._text_postLovesTitle.text = _dic_postLoves ["title_kr"];
						break;
					case (int)LanguageType.CN:
						this._text_postLovesTitle.text = _dic_postLoves ["title_cn"];
						break;
					default:
						this._text_postLovesTitle.text = _dic_postLoves ["title"];
						break;
					}
						

					long postLovesCount = (long)_dic_saveData[SaveData.POST_LOVES_CLEAR];
					// The << shift is done before the |, so this sets bit (mode - 1). For example,
					// mode 5 ORs in 1 << 4 = 0x10, and clearing the same stage again changes
					// nothing.
					_dic_saveData[SaveData.POST_LOVES_CLEAR] = postLovesCount | 0x01 << ((int)gameMode-2+1);

					DateTime _dt_now = System.DateTime.Now;

					long _long_diff = _dt_now.Ticks - (long)_dic_betweenScenes [BetweenScenes.GAME_START_TIME];
					TimeSpan _time_ts = new TimeSpan (_long_diff);

					// ベストタイム
					string _str_bestTimeKey = SaveData.GetBestTimeKey ((GameMode)((long)_dic_betweenScenes [BetweenScenes.GAME_MODE]));
					// -1 stands for a mode with no best-time key. It fails both tests below, so no
					// record is read or written under an empty key.
					long _long_postLovesBestTime = -1;
					if (_str_bestTimeKey != string.Empty) {
						_long_postLovesBestTime = (long)_dic_saveData [_str_bestTimeKey];
					}
					// Same rule as the other best times: a lower time or an unset (0) record gets
					// replaced.
					if (_long_postLovesBestTime > (long)_time_ts.TotalSeconds || _long_postLovesBestTime == 0) {
						this._text_postLovesBestRecord.font = Std.getFontFile(this._strFontType);
						this._text_postLovesBestRecord.gameObject.SetActive (true);
						_dic_saveData [_str_bestTimeKey] = (long)_time_ts.TotalSeconds;
					}

					string _str_nowTime = string.Empty;
					long _long_time_sec = (long)_time_ts.TotalSeconds;
					if ((long)_time_ts.TotalMinutes != 0) {
						_str_nowTime = (long)_time_ts.TotalMinutes + this._list_language[8][this._language_type];
						_long_time_sec = (long)_time_ts.TotalSeconds - (long)_time_ts.TotalMinutes * 60;
					}
					this._text_postLovesTime.font = Std.getFontFile(this._strFontType);
					this._text_postLovesTime.text = _str_nowTime + _long_time_sec + this._list_language[9][this._language_type];

					// The tweet is row 46, the stage title, row 56, the time text, then row 43.
					this._twitterMessage = this._list_language[46][this._language_type] + this._text_postLovesTitle.text + this._list_language[56][this._language_type]+ this._text_postLovesTime.text + this._list_language[43][this._language_type];
					this._go_twitter.SetActive(true);
				} else {
					this._text_postLovesLose.gameObject.SetActive (true);
					this._text_postLovesLose.font = Std.getFontFile(this._strFontType);
					switch ((int)(long)_dic_betweenScenes [BetweenScenes.LANGUAGE]) {
					case (int)LanguageType.EN:
						// changeTextLine is applied to each CSV lose text before display. The
						// default branch uses the Japanese column.
						this._text_postLovesLose.text = aldaTix.Std.CSVReader.changeTextLine(_dic_postLoves ["lose_text_en"]);
						break;
					case (int)LanguageType.JP:
						this._text_postLovesLose.text = aldaTix.Std.CSVReader.changeTextLine(_dic_postLoves ["lose_text"]);
						break;
					case (int)LanguageType.KR:
						this._text_postLovesLose.text = aldaTix.Std.CSVReader.changeTextLine(_dic_postLoves ["lose_text_kr"]);
						break;
					case (int)LanguageType.CN:
						this._text_postLovesLose.text = aldaTix.Std.CSVReader.changeTextLine(_dic_postLoves ["lose_text_cn"]);
						break;
					default:
						this._text_postLovesLose.text = aldaTix.Std.CSVReader.changeTextLine(_dic_postLoves ["lose_text"]);
						break;
					}

					// A lost stage hides these extra items and switches to the lose sprite without
					// its effect.
					foreach (GameObject tmp in this._go_postLovesLoseNoDispText) {
						tmp.SetActive (false);
					}

					this._image_result.sprite = this._sprite_lose;
					this._go_resultEffect.gameObject.SetActive (false);
				}
				this._text_postLovesLiveSheepCount.font = Std.getFontFile(this._strFontType);
				this._text_postLovesLiveSheepCount.text = aliveSheepCount.ToString ();

				this._text_postLovesDeadSheepCount.font = Std.getFontFile(this._strFontType);
				this._text_postLovesDeadSheepCount.text = deadSheepCount.ToString ();
			} else if (isGameOver) {
				this._go_lose.SetActive(true);

				this._text_loseComment.font = Std.getFontFile(this._strFontType);
				this._text_loseComment.text = this._list_language[27][this._language_type];

				// The default loss comment is row 27. It is replaced by row 28 when no sheep cards
				// remain on the field.
				if (_list_fieldCard.Count <= 0) {
					this._text_loseComment.text = this._list_language[28][this._language_type];
				}

				this._text_loseDeadSheepCount.font = Std.getFontFile(this._strFontType);
				this._text_loseDeadSheepCount.text = deadSheepCount.ToString ();

				this._image_result.sprite = this._sprite_lose;
				this._go_resultEffect.gameObject.SetActive (false);
			}

			if (!isGameOver) {
				// The lifetime live-sheep total grows only on wins. This block also restores the
				// win sprite and effect, which an earlier loss on this dialog may have replaced.
				_dic_saveData [SaveData.SHEEP_COUNT] = (long)_dic_saveData [SaveData.SHEEP_COUNT] + aliveSheepCount;

				this._image_result.sprite = this._sprite_win;
				this._go_resultEffect.gameObject.SetActive (true);
			}

			// Save data is persisted only when GameController._navigationCount is zero and the
			// mode is not a practice mode. Otherwise, the changes made to the dictionary above are
			// not passed to setDic.
			if (GameController._navigationCount == 0) {
				GameMode _GameMode = (GameMode)((long)_dic_betweenScenes [BetweenScenes.GAME_MODE]);
				if (_GameMode != GameMode.PRACTICE1 && _GameMode != GameMode.PRACTICE2) {
					SaveData.setDic (_dic_saveData);

					// Lifetime totals are checked against their thresholds after saving. Each tier
					// unlocks on its own, so one result can unlock several tiers.
					if ((long)_dic_saveData [SaveData.SHEEP_COUNT] >= AchievementData.TOTAL_ALIVESHEEP) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_TOTAL_ALIVESHEEP);
					}
					if ((long)_dic_saveData [SaveData.SHEEP_COUNT] >= AchievementData.TOTAL_ALIVESHEEP2) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_TOTAL_ALIVESHEEP2);
					}
					if ((long)_dic_saveData [SaveData.SHEEP_COUNT] >= AchievementData.TOTAL_ALIVESHEEP3) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_TOTAL_ALIVESHEEP3);
					}
					if ((long)_dic_saveData [SaveData.DEAD_SHEEP_COUNT] >= AchievementData.TOTAL_DEADSHEEP) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_TOTAL_DEADSHEEP);
					}
					if ((long)_dic_saveData [SaveData.DEAD_SHEEP_COUNT] >= AchievementData.TOTAL_DEADSHEEP2) {
						AchievementData.UnlockAchievement (AchievementData.ACHIEVEMENT_TOTAL_DEADSHEEP2);
					}
				}
			}
		}

	}
}
