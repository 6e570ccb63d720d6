/*
 * Backs UI buttons that rewrite the stored SaveData, BreakData, PaymentData and AchievementData
 * dictionaries and the BetweenScenes dictionary, then print the affected dictionary into one Text
 * field through draw. The reset handlers replace a store with an empty dictionary and call its
 * Init, so every default is written again. The toggle handlers flip long flags, and the
 * achievement handlers step through achievement names and toggle the one shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zalletix.Data;
using aldaTix.Std;
using UnityEngine.SceneManagement;

namespace Zalletix.Game
{
	public class DebugSetting : MonoBehaviour
	{
		[SerializeField]
		private Text _text_debug;

		/// <summary>
		/// Starts at -1 so that the first OnClick_achievementNext shows index 0.
		/// </summary>
		private int _i_AchieveNum = -1;

		private void Start()
		{
			var data = SaveData.getDic();
			draw(data);

		}

		private void Update()
		{

		}

		public void OnClick_reset()
		{
			// Storing an empty dictionary first makes Init treat every key as missing and write
			// all of its defaults.
			var dic = new Dictionary<string, object>();
			SaveData.setDic(dic);
			SaveData.Init();

			draw(SaveData.getDic());
		}

		public void OnClick_breakReset()
		{
			var dic = new Dictionary<string, object>();
			BreakData.setDic(dic);
			BreakData.Init();

			draw(BreakData.getDic());
		}

		public void OnClick_paymentDataReset()
		{
			var dic = new Dictionary<string, object>();
			PaymentData.setDic(dic);
			PaymentData.Init();

			draw(PaymentData.getDic());
		}

		public void OnClick_achievementDataReset()
		{
			var dic = new Dictionary<string, object>();
			AchievementData.setDic(dic);
			AchievementData.Init();

			draw(AchievementData.getDic());
		}

		public void OnClick_paymentDataDraw()
		{
			draw(PaymentData.getDic());
		}

		public void OnClick_BetweenDataDraw()
		{
			var dic = BetweenScenes.getDic();
			draw(dic);
		}

		public void OnClick_breakDraw()
		{
			draw(BreakData.getDic());
		}

		public void OnClick_logo()
		{
			SceneManager.LoadScene("Logo");
		}

		public void OnClick_unlock()
		{
			var save = SaveData.getDic();

			SaveData.setDic(save);
			draw(save);
		}

		public void OnClick_unlockPayment()
		{
			var save = PaymentData.getDic();

			// Flips 0 to 1 and any nonzero value to 0.
			save[PaymentData.IS_PAY] = (long)((long)save[PaymentData.IS_PAY] == 0 ? 1 : 0);


			PaymentData.setDic(save);
			draw(save);
		}

		public void OnClick_unlockPostlovesPayment()
		{
			var save = PaymentData.getDic();

			save[PaymentData.IS_PAY_POSTLOVES] = (long)((long)save[PaymentData.IS_PAY_POSTLOVES] == 0 ? 1 : 0);


			PaymentData.setDic(save);
			draw(save);
		}

		public void OnClick_gamecountreset()
		{
			var dic = SaveData.getDic();

			dic[SaveData.ONEDAY_GAME_COUNT] = (long)SaveData.ONEDAY_GAME_COUNT_INIT;

			SaveData.setDic(dic);

			draw(dic);
		}

		public void OnClick_languagechange()
		{
			var dic = BetweenScenes.getDic();
			// Cycles through 0, 1, 2 and 3, then back to 0.
			var num = (long)dic[BetweenScenes.LANGUAGE];
			num++;
			if(num >= 4)
			{
				num = 0;
			}

			dic[BetweenScenes.LANGUAGE] = num;
			BetweenScenes.setDic(dic);

			draw(dic);
		}

		public void OnClick_tutorial()
		{
			var dic = SaveData.getDic();
			// Sets the FIRST_PLAY_GAME bit and keeps the other bits.
			dic[SaveData.FIRST_PLAY] = (long)( ((int)(long)dic[SaveData.FIRST_PLAY]) | SaveData.FIRST_PLAY_GAME );
			SaveData.setDic(dic);
			draw(dic);
		}

		public void OnClick_postlovesClear(int i_postloves_num)
		{
			var dic = SaveData.getDic();
			var long_postlovesClear = (long)dic[SaveData.POST_LOVES_CLEAR];

			// Shift binds tighter than |, so this sets bit i_postloves_num - 1; for 3, the value
			// is OR-ed with 4.
			dic[SaveData.POST_LOVES_CLEAR] = (long)(long_postlovesClear | ((int)1) << ((i_postloves_num - 2) + 1));
			SaveData.setDic(dic);

			draw(dic);
		}

		private void draw(Dictionary<string,object> dic)
		{
			_text_debug.text = string.Empty;

			// Only long and string values are printed, and any other value type shows just the key
			// and separator.
			foreach(var element in dic) {
				_text_debug.text += element.Key + " : ";

				if(element.Value is long) {
					_text_debug.text += ((long)element.Value).ToString();
				}

				if(element.Value is string) {
					_text_debug.text += element.Value as string;
				}

				_text_debug.text += "\n";

			}
		}

		public void OnClick_achievementUnlock(Text textObject)
		{
			if(textObject == null) {
				return;
			}

			var AchievementName = textObject.text;

			var dic = AchievementData.getDic();

			// A name that is not in the dictionary changes nothing and only refreshes the display.
			if(!dic.ContainsKey(AchievementName)) {
				draw(AchievementData.getDic());
				return;
			}

			// Acts as a toggle: an unlocked achievement is set back to 0L directly, and a locked
			// one goes through UnlockAchievement.
			if(AchievementData.IsUnlockAchievement(AchievementName)) {
				dic[AchievementName] = 0L;
				AchievementData.setDic(dic);
			}
			else {
				AchievementData.UnlockAchievement(AchievementName);
			}

			draw(AchievementData.getDic());
		}

		public void OnClick_achievementNext(Text textObject)
		{
			var aNameList = AchievementData.GetAchievementNameList();

			var listCount = aNameList.Count;

			if(listCount == 0) return;

			_i_AchieveNum = _i_AchieveNum + 1;

			// Wraps to the first name after the last one.
			if(_i_AchieveNum >= listCount) {
				_i_AchieveNum = 0;
			}

			textObject.text = aNameList[_i_AchieveNum];

			draw(AchievementData.getDic());
		}

	}
}
