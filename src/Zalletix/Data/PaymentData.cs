/*
 * Keeps two purchase flags, each a long that Init seeds as 0 when missing, in a stored dictionary
 * that MFPlayerPrefs reaches under the name PaymentData. Callers read it with getDic, change
 * values and write the whole dictionary back with setDic, and DebugSetting flips each flag between
 * 0 and 1.
 */
using System.Collections.Generic;
using UnityEngine;
using aldaTix.Std;
using static Shephy.Std;

namespace Zalletix.Data
{
		/***************************************************************************
		 * 課金用データクラス
		 * (グローバル)
		 **************************************************************************/
		public class PaymentData : MonoBehaviour
		{
				/// <summary>
				/// Both flags are stored as longs, and code reading them unboxes with (long).
				/// </summary>
				public static readonly string IS_PAY = "isPay"; // 課金処理完了しているかどうか
				public static readonly string IS_PAY_POSTLOVES = "isPayPostLoves"; // 課金処理完了しているかどうか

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
						var dic = getDic ();

						// Only absent keys are added, so existing purchase flags survive repeated
						// Init calls.
						if (!dic.ContainsKey (IS_PAY)) {
								dic.Add (IS_PAY, (long)0);
						}

						if (!dic.ContainsKey (IS_PAY_POSTLOVES)) {
								dic.Add (IS_PAY_POSTLOVES, (long)0);
						}

						setDic (dic);
				}

				/***********************************************************************
				 * PlayerPrefs 辞書取得
				 * return	辞書
				 **********************************************************************/
				public static Dictionary<string, object> getDic ()
				{
						// Uses the same name and second argument as setDic, so reads and writes go
						// through the same pair.
						return MFPlayerPrefs.getDic ("PaymentData", "PAYMENT_DATA_KEY");
				}

				/***********************************************************************
				 * PlayerPrefs 辞書セット
				 * return	なし
				 **********************************************************************/
				public static void setDic (Dictionary<string,object> dic)
				{
						MFPlayerPrefs.setDic ("PaymentData", dic, "PAYMENT_DATA_KEY");
				}
		}
}
