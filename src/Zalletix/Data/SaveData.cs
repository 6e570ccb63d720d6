/*
 * Holds long-lived progress in one stored dictionary, read with getDic and written back whole with
 * setDic: clears, best times, unlock flags, a daily play allowance and a dead sheep total. Init
 * adds any missing key with its default and leaves stored values alone, and it must run before
 * readers index the dictionary directly. GetBestTime and GetBestTimeKey map the same GameMode
 * values to the same play-time keys; one returns the stored value and the other returns the key
 * itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using aldaTix.Std;
using static Shephy.Std;

namespace Zalletix.Data
{
		/***************************************************************************
		 * ゲーム進行状況を保存するデータクラス
		 * (グローバル)
		 **************************************************************************/
		public class SaveData : MonoBehaviour
		{
				public static readonly string SHEEP_COUNT = "sheepCount"; // 羊カードの枚数

				/// <summary>
				/// Bounds both indices of the sheep-card unlock keys built in Init, which gives 7 ×
				/// 7 = 49 keys.
				/// </summary>
				public static readonly int MAX_SHEEP_COUNT = 7;  // 羊カードの総数

				public static readonly string BASIC_MODE_CLEAR = "basicModeClear";
				public static readonly string BASIC_PLAY_TIME = "basicPlayTime";

				public static readonly string BASIC_USE_CARD = "basicUseCard";

				public static readonly string CHALLENGE_MODE_CLEAR = "challengeModeClear";
				public static readonly string CHALLENGE_PLAY_TIME = "challengePlayTime";
				public static readonly string CHALLENGE_SCORE = "challengeScore";

				public static readonly string POST_LOVES_LOCK = "postLovesLock";
				public static readonly string POST_LOVES_LOOKED = "postLovesLooked";
				public static readonly string POST_LOVES_CLEAR = "postLovesClear";
				public static readonly string POST_LOVES_DARK_AGES_PLAY_TIME = "postlovesDarkAgesPlayTime";
				public static readonly string POST_LOVES_HELL_PLAY_TIME = "postlovesHellPlayTime";
				public static readonly string POST_LOVES_TORIAGE_PLAY_TIME = "postlovesToriagePlayTime";
				public static readonly string POST_LOVES_THE_ONE_PLAY_TIME = "postlovesTheOnePlayTime";
				public static readonly string POST_LOVES_UNDERSTANDING_PLAY_TIME = "postlovesUnderstandingPlayTime";
				public static readonly string POST_LOVES_SACRIFICE_PLAY_TIME = "postlovesSacrificePlayTime";
				public static readonly string POST_LOVES_RAINBOW_PLAY_TIME = "postlovesRainbowPlayTime";

				public static readonly string SHEEP_CARD_LOCK = "sheepCardLock"; // 解禁したかどうか

				public static readonly string ONEDAY_LAST_DATE = "onedaylastdate"; // 最後に日付が変わった日
				public static readonly string ONEDAY_GAME_COUNT = "onedaygamecount"; // 現在のゲーム残り回数

				public static readonly string FIRST_PLAY = "firstPlay"; // 初回プレイのフラグ

				/// <summary>
				/// ONEDAY_GAME_COUNT starts at this value when first created, and DebugSetting
				/// restores it on reset.
				/// </summary>
				public static readonly int ONEDAY_GAME_COUNT_INIT = 5;

				/// <summary>
				/// A bit flag that is OR-ed into FIRST_PLAY, leaving the other bits of that long as
				/// they are.
				/// </summary>
				public static readonly int FIRST_PLAY_GAME = 1;

				public static readonly string DEAD_SHEEP_COUNT = "deadsheepCount"; // 絶滅してしまった羊の総数


				/***********************************************************************
				 * 初期化
				 * return	なし
				 **********************************************************************/
				private void Start ()
				{
				}

				/***********************************************************************
				 * 更新処理
				 * return	なし
				 **********************************************************************/
				private void Update ()
				{
				}

				/***********************************************************************
				 * PlayerPrefs 初期化
				 * return	なし
				 **********************************************************************/
				public static void Init ()
				{
						// Each key is added only when absent, so Init can run repeatedly without
						// losing progress.
						var dic = getDic ();

						// All numeric defaults are boxed longs because readers such as GetBestTime
						// unbox with (long), which would throw on a boxed int.
						if (!dic.ContainsKey (SHEEP_COUNT)) {
								dic.Add (SHEEP_COUNT, (long)0);
						}

						if (!dic.ContainsKey (BASIC_MODE_CLEAR)) {
								dic.Add (BASIC_MODE_CLEAR, (long)0);
						}

						if(!dic.ContainsKey(BASIC_PLAY_TIME))
						{
							dic.Add(BASIC_PLAY_TIME, (long)0);
						}

						if(!dic.ContainsKey(BASIC_USE_CARD))
						{
							dic.Add(BASIC_USE_CARD, (long)0);
						}

						if(!dic.ContainsKey(CHALLENGE_MODE_CLEAR))
						{
							dic.Add(CHALLENGE_MODE_CLEAR,(long)0);
						}

						if(!dic.ContainsKey(CHALLENGE_PLAY_TIME))
						{
							dic.Add(CHALLENGE_PLAY_TIME,(long)0);
						}

						if(!dic.ContainsKey(CHALLENGE_SCORE))
						{
							dic.Add(CHALLENGE_SCORE,(long)0);
						}

						if (!dic.ContainsKey (POST_LOVES_LOCK)) {
								dic.Add (POST_LOVES_LOCK, (long)0);
						}

						if (!dic.ContainsKey (POST_LOVES_LOOKED)) {
								dic.Add (POST_LOVES_LOOKED, (long)0);
						}

						if (!dic.ContainsKey (POST_LOVES_CLEAR)) {
								dic.Add (POST_LOVES_CLEAR, (long)0);
						}
						
						if (!dic.ContainsKey (POST_LOVES_DARK_AGES_PLAY_TIME)) {
								dic.Add (POST_LOVES_DARK_AGES_PLAY_TIME, (long)0);
						}
						if (!dic.ContainsKey (POST_LOVES_HELL_PLAY_TIME)) {
								dic.Add (POST_LOVES_HELL_PLAY_TIME, (long)0);
						}
						if (!dic.ContainsKey (POST_LOVES_TORIAGE_PLAY_TIME)) {
								dic.Add (POST_LOVES_TORIAGE_PLAY_TIME, (long)0);
						}
						if (!dic.ContainsKey (POST_LOVES_THE_ONE_PLAY_TIME)) {
								dic.Add (POST_LOVES_THE_ONE_PLAY_TIME, (long)0);
						}
						if (!dic.ContainsKey (POST_LOVES_UNDERSTANDING_PLAY_TIME)) {
								dic.Add (POST_LOVES_UNDERSTANDING_PLAY_TIME, (long)0);
						}
						if (!dic.ContainsKey (POST_LOVES_SACRIFICE_PLAY_TIME)) {
								dic.Add (POST_LOVES_SACRIFICE_PLAY_TIME, (long)0);
						}
						if (!dic.ContainsKey (POST_LOVES_RAINBOW_PLAY_TIME)) {
								dic.Add (POST_LOVES_RAINBOW_PLAY_TIME, (long)0);
						}

						// Keys are SHEEP_CARD_LOCK followed by i, an underscore and q, running
						// from "sheepCardLock0_0" to "sheepCardLock6_6", and all start at 0.
						for (int i = 0; i < MAX_SHEEP_COUNT; i++) {
							for (int q = 0; q < MAX_SHEEP_COUNT; q++){
								// 解禁されているかどうか
								var key = SHEEP_CARD_LOCK + i.ToString () + "_" + q.ToString ();

								if (!dic.ContainsKey (key)) {
										dic.Add (key, (long)0);
								}
							}
						}

						if (!dic.ContainsKey(ONEDAY_LAST_DATE))
						{
							// Stored as the string from DateTime.ToString(), so its format follows
							// the current culture and includes a midnight time part.
							dic.Add(ONEDAY_LAST_DATE, System.DateTime.Now.Date.ToString());
						}

						if (!dic.ContainsKey(ONEDAY_GAME_COUNT))
						{
							// Starts at ONEDAY_GAME_COUNT_INIT, which is 5.
							dic.Add(ONEDAY_GAME_COUNT, (long)ONEDAY_GAME_COUNT_INIT);
						}

						if(!dic.ContainsKey(FIRST_PLAY))
						{
							dic.Add(FIRST_PLAY, (long)0);
						}

						if(!dic.ContainsKey(DEAD_SHEEP_COUNT)){
							dic.Add(DEAD_SHEEP_COUNT, (long)0);
						}

						setDic (dic);
				}

				/***********************************************************************
				 * PlayerPrefs 辞書取得
				 * return	辞書
				 **********************************************************************/
				public static Dictionary<string,object> getDic() {
					return MFPlayerPrefs.getDic ("SaveData", string.Empty);
				}

				/***********************************************************************
				 * PlayerPrefs 辞書セット
				 * return	なし
				 **********************************************************************/
				public static void setDic(Dictionary<string,object> dic) {
					MFPlayerPrefs.setDic ("SaveData", dic, string.Empty);
				}

				/***********************************************************************
				 * 指定したゲームモードのベストタイムを取得
				 * return	タイム
				 **********************************************************************/
				public static long GetBestTime(GameMode gameMode)
				{
					// Modes without a case below leave this at 0.
					long playTime = 0;

					// Indexing directly throws KeyNotFoundException if Init has not added the key,
					// and each case unboxes with (long) to match the 0L defaults.
					Dictionary<string, object> dic = getDic();

					switch(gameMode)
					{
						case GameMode.BASIC:
							playTime = (long)dic[BASIC_PLAY_TIME];
							break;
						case GameMode.CHALLENGE:
							playTime = (long)dic[CHALLENGE_PLAY_TIME];
							break;
						case GameMode.DARK_AGES:
							playTime = (long)dic[POST_LOVES_DARK_AGES_PLAY_TIME];
							break;
						case GameMode.HELL:
							playTime = (long)dic[POST_LOVES_HELL_PLAY_TIME];
							break;
						case GameMode.TORIAGE:
							playTime = (long)dic[POST_LOVES_TORIAGE_PLAY_TIME];
							break;
						case GameMode.THE_ONE:
							playTime = (long)dic[POST_LOVES_THE_ONE_PLAY_TIME];
							break;
						case GameMode.UNDERSTANDING:
							playTime = (long)dic[POST_LOVES_UNDERSTANDING_PLAY_TIME];
							break;
						case GameMode.SACRIFICE:
							playTime = (long)dic[POST_LOVES_SACRIFICE_PLAY_TIME];
							break;
						case GameMode.RAINBOW:
							playTime = (long)dic[POST_LOVES_RAINBOW_PLAY_TIME];
							break;
					}

					return playTime;
				}

				/***********************************************************************
				 * 指定したゲームモードのベストタイムのキーを取得
				 * return	キー
				 **********************************************************************/
				public static string GetBestTimeKey(GameMode gameMode)
				{
					// Modes without a case return an empty string, which matches none of the keys
					// Init creates.
					string key = string.Empty;

					// Must list the same modes and keys as GetBestTime, so a value read and a
					// value written under the returned key refer to the same entry.
					switch (gameMode)
					{
						case GameMode.BASIC:
							key = BASIC_PLAY_TIME;
							break;
						case GameMode.CHALLENGE:
							key = CHALLENGE_PLAY_TIME;
							break;
						case GameMode.DARK_AGES:
							key = POST_LOVES_DARK_AGES_PLAY_TIME;
							break;
						case GameMode.HELL:
							key = POST_LOVES_HELL_PLAY_TIME;
							break;
						case GameMode.TORIAGE:
							key = POST_LOVES_TORIAGE_PLAY_TIME;
							break;
						case GameMode.THE_ONE:
							key = POST_LOVES_THE_ONE_PLAY_TIME;
							break;
						case GameMode.UNDERSTANDING:
							key = POST_LOVES_UNDERSTANDING_PLAY_TIME;
							break;
						case GameMode.SACRIFICE:
							key = POST_LOVES_SACRIFICE_PLAY_TIME;
							break;
						case GameMode.RAINBOW:
							key = POST_LOVES_RAINBOW_PLAY_TIME;
							break;
					}

					return key;
				}
		}
}
