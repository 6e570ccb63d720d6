/*
 * Fills a statistics screen from saved play data when the scene starts, and each frame keeps its
 * scroll arrows in step with the scroll position. Start picks a CSV column key and a font path
 * from the language stored between scenes. It writes the counts as plain integers and turns the
 * stored totals of seconds into text through GetTimeString, which reads its labels from that same
 * column. The return button plays a sound and loads the Menu scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Shephy;

namespace Zalletix.Game
{
	public class PlayData : MonoBehaviour
	{
		[SerializeField]
		private Text _text_sheepCount;
		[SerializeField]
		private Text _text_deadSheepCount;

		[SerializeField]
		private Text _text_basicClear;
		[SerializeField]
		private Text _text_basicTime;
		[SerializeField]
		private Text _text_basicUserCardCount;

		[SerializeField]
		private Text _text_challengeClear;
		[SerializeField]
		private Text _text_challengeScore;
		[SerializeField]
		private Text _text_challengeTime;

		[SerializeField]
		private Text _text_postloves1Time;
		[SerializeField]
		private Text _text_postloves2Time;
		[SerializeField]
		private Text _text_postloves3Time;
		[SerializeField]
		private Text _text_postloves4Time;
		[SerializeField]
		private Text _text_postloves5Time;
		[SerializeField]
		private Text _text_postloves6Time;
		[SerializeField]
		private Text _text_postloves7Time;

		[SerializeField]
		private elteRo.Scene.DirectChangeScene		_directChangeScene;
		[SerializeField]
		private Image _image_up;
		[SerializeField]
		private Image _image_down;

		/// <summary>
		/// Column name used to pick this language's text from CSV rows. Start sets it, and
		/// GetTimeString indexes rows with it, so calling GetTimeString before Start would use a
		/// null key and throw.
		/// </summary>
		private string		_language_type;
		/// <summary>
		/// Font path matching the chosen language, applied to every label in Start.
		/// </summary>
		private string		_str_font_type;

		[SerializeField]
		private GameObject _go_shortcut_scroll;

		void Start()
		{
			// Every value read below is unboxed as long, so each stored entry must be a boxed long
			// or the cast throws.
			Dictionary<string, object> dic = Data.SaveData.getDic();
			Dictionary<string, object> betweenScenes = Data.BetweenScenes.getDic();


			// Japanese is the default: column "text" with the JP/EN font. English keeps that font
			// and only changes the column, while Korean and Chinese switch both the column and the
			// font.
			_language_type = "text";
			_str_font_type = Std.FONT_PATH_JP_EN;
			if((long)betweenScenes[Data.BetweenScenes.LANGUAGE] == (long)ELanguage.EN)
			{
				_language_type = "text_en";
			}
			else if((long)betweenScenes[Data.BetweenScenes.LANGUAGE] == (long)ELanguage.KO)
			{
				_str_font_type = Std.FONT_PATH_KR_CN;
				_language_type = "text_kr";
			}
			else if((long)betweenScenes[Data.BetweenScenes.LANGUAGE] == (long)ELanguage.CN)
			{
				_str_font_type = Std.FONT_PATH_KR_CN;
				_language_type = "text_cn";
			}

			// Each label gets the language's font. Counts are shown as plain integers, and the
			// time fields go through GetTimeString.
			_text_sheepCount.font			=	Std.getFontFile( _str_font_type );
			_text_sheepCount.text			=	((long)dic[Data.SaveData.SHEEP_COUNT]).ToString();
			_text_deadSheepCount.font		=	Std.getFontFile( _str_font_type );
			_text_deadSheepCount.text		=	((long)dic[Data.SaveData.DEAD_SHEEP_COUNT]).ToString();

			_text_basicClear.font		=	Std.getFontFile( _str_font_type );
			_text_basicClear.text		=	((long)dic[Data.SaveData.BASIC_MODE_CLEAR]).ToString();
			_text_basicTime.font		=	Std.getFontFile( _str_font_type );
			_text_basicTime.text		=	GetTimeString( (long)dic[Data.SaveData.BASIC_PLAY_TIME] );
			_text_basicUserCardCount.font		=	Std.getFontFile( _str_font_type );
			_text_basicUserCardCount.text		=	((long)dic[Data.SaveData.BASIC_USE_CARD]).ToString();

			_text_challengeClear.font		=	Std.getFontFile( _str_font_type );
			_text_challengeClear.text		=	((long)dic[Data.SaveData.CHALLENGE_MODE_CLEAR]).ToString();
			_text_challengeTime.font		=	Std.getFontFile( _str_font_type );
			_text_challengeTime.text		=	GetTimeString( (long)dic[Data.SaveData.CHALLENGE_PLAY_TIME] );
			_text_challengeScore.font		=	Std.getFontFile( _str_font_type );
			_text_challengeScore.text		=	((long)dic[Data.SaveData.CHALLENGE_SCORE]).ToString();

			_text_postloves1Time.font		=	Std.getFontFile( _str_font_type );
			_text_postloves1Time.text	=	GetTimeString( (long)dic[Data.SaveData.POST_LOVES_DARK_AGES_PLAY_TIME] );
			_text_postloves2Time.font		=	Std.getFontFile( _str_font_type );
			_text_postloves2Time.text	=	GetTimeString( (long)dic[Data.SaveData.POST_LOVES_HELL_PLAY_TIME] );
			_text_postloves3Time.font		=	Std.getFontFile( _str_font_type );
			_text_postloves3Time.text	=	GetTimeString( (long)dic[Data.SaveData.POST_LOVES_TORIAGE_PLAY_TIME] );
			_text_postloves4Time.font		=	Std.getFontFile( _str_font_type );
			_text_postloves4Time.text	=	GetTimeString( (long)dic[Data.SaveData.POST_LOVES_THE_ONE_PLAY_TIME] );
			_text_postloves5Time.font		=	Std.getFontFile( _str_font_type );
			_text_postloves5Time.text	=	GetTimeString( (long)dic[Data.SaveData.POST_LOVES_UNDERSTANDING_PLAY_TIME] );
			_text_postloves6Time.font		=	Std.getFontFile( _str_font_type );
			_text_postloves6Time.text	=	GetTimeString( (long)dic[Data.SaveData.POST_LOVES_SACRIFICE_PLAY_TIME] );
			_text_postloves7Time.font		=	Std.getFontFile( _str_font_type );
			_text_postloves7Time.text	=	GetTimeString( (long)dic[Data.SaveData.POST_LOVES_RAINBOW_PLAY_TIME] );

		}

		void Update()
		{
			SetScrollArrow();
		}

		public void OnClick_return()
		{
			aldaTix.Sound.Sound sound = aldaTix.Sound.Sound.getInstance();
			sound.play("SE/ng");

			_directChangeScene.changeScene("Menu");
		}

		/// <summary>
		/// Builds a duration label from a count of seconds. Whole minutes come first, followed by
		/// the row 8 label, and are left out when zero. Hours fold into the minutes because
		/// TotalMinutes is truncated to long. The remaining seconds follow with the row 9 label.
		/// For 125 this gives "2" + row 8 + "5" + row 9; for 45 only "45" + row 9; for 3725 it
		/// gives 62 minutes and 5 seconds. The language CSV is fetched again on every call.
		/// </summary>
		public string GetTimeString(long l_clearTime)
		{
			List<Dictionary<string, string>> data = aldaTix.Std.CSVReader.getCSV("CSV/language");
			// 時間取得
			TimeSpan span = System.TimeSpan.FromSeconds(l_clearTime);
			long minutes = (long)span.TotalMinutes;
			string str_time = string.Empty;
			if(minutes != 0)
			{
				str_time = minutes + data[8][_language_type];
			}
			return str_time + span.Seconds + data[9][_language_type];
		}

		/// <summary>
		/// Near the bottom (normalized position below 0.01) only the down arrow is hidden, and near
		/// the top (above 0.99) only the up arrow. Between the two, both are shown at full alpha.
		/// In the end cases the other arrow keeps whatever colour it last had.
		/// </summary>
		private void SetScrollArrow()
		{
			if(_go_shortcut_scroll.GetComponent<ScrollRect>().verticalNormalizedPosition < 0.01f)
			{
				_image_down.color = new Color(1f,1f,1f,0f);
			}
			else if(_go_shortcut_scroll.GetComponent<ScrollRect>().verticalNormalizedPosition > 0.99f)
			{
				_image_up.color = new Color(1f,1f,1f,0f);
			}
			else
			{
				_image_up.color = new Color(1f,1f,1f,1f);
				_image_down.color = new Color(1f,1f,1f,1f);
			}
		}
	}
}
