/*
 * Constants and helpers for the game: modes, font resource paths, the seven-rank count, font
 * reload handling and the factory for played cards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Shephy
{
	public static class Std
	{
		public enum GameMode { BASIC, CHALLENGE, DARK_AGES, HELL, TORIAGE, THE_ONE, UNDERSTANDING, SACRIFICE, RAINBOW, PRACTICE1, PRACTICE2, TUTORIAL }

		public static class GROUP
		{
			public const CardSheep.Group YUSHA = CardSheep.Group.ONE;	// とったぞ: 1ひつじのデザイン1
		}

		public const string FONT_PATH_JP_EN = "Font/font_jp_en";
		public const string FONT_PATH_KR_CN = "Font/font_kr_cn";
		/// <summary>
		/// Equals the number of ranks ONE to THOUSAND, and sizes the per-rank counts in
		/// CardPlay.plan.
		/// </summary>
		public const int MAX_SHEEP_MOUNTAIN = 7;

		public static Font getFontFile(string path){
			return Resources.Load<Font>(path);
		}

		// フォントのテクスチャが作り直されたら、そのフォントのテキストを描き直す
		public static void FontCallbackFunc(Font font){
			foreach(Text text in Object.FindObjectsOfType<Text>()){
				if(text.font == font){ text.FontTextureChanged(); }
			}
		}

		public static bool IsPostlovesMode(GameMode mode){
			// Covers the seven modes from DARK_AGES to RAINBOW.
			return mode >= GameMode.DARK_AGES && mode <= GameMode.RAINBOW;
		}

		public static ICardEvent getCard(List<int> list, CardEvent ce){
			return new CardPlay(list, ce);
		}
	}
}
