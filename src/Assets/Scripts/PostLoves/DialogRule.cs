/*
 * Rule dialog for one chapter of the story list. setContent fills the title, level and
 * language-specific body text from a CSV row, and shows the skip button only when asked. The story
 * button marks the chapter as viewed in a bit field of the save data and loads that chapter's
 * scene; the skip button goes straight to play. Both buttons pass the game mode to the next scene
 * through the between-scenes data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Shephy;

namespace Zalletix.PostLoves
{
	public class DialogRule : MonoBehaviour
	{
		[SerializeField]
		private Text _text_title;
		[SerializeField]
		private Text _text_level;
		[SerializeField]
		private Text _text_content;
		[SerializeField]
		private Button button_skip;
		[SerializeField]
		private elteRo.Scene.DirectChangeScene	_directChangeScene;

		/// <summary>
		/// Chapter number from the row's "no" column. It drives the viewed bit, the game mode and
		/// the scene name.
		/// </summary>
		private int _index;

		/// <summary>
		/// Taken in Start, so the click handlers rely on Start having run.
		/// </summary>
		private aldaTix.Sound.Sound _sound;

		void Start()
		{
			_sound = aldaTix.Sound.Sound.getInstance();
		}
	
		void Update()
		{
	
		}

		public void setContent( Dictionary<string, string> dic, bool skip )
		{
			// int.Parse throws if the "no" cell is not an integer. Title and level are shown as
			// given; PostLovesScrollView has already written localized values into them.
			_index = int.Parse(dic["no"]);
			_text_title.text = dic["title"];
			_text_level.text = dic["level"];

			// Body text column: text_en for English, text_kr for Korean, text_cn for Chinese,
			// otherwise "text". Korean and Chinese also switch all three labels to the KR/CN font.
			string str_font_type = Std.FONT_PATH_JP_EN;

			Dictionary<string, object> dictBetweenScene = Data.BetweenScenes.getDic();

			if((long)dictBetweenScene[Data.BetweenScenes.LANGUAGE] == (long)ELanguage.EN)
			{
				_text_content.text = aldaTix.Std.CSVReader.changeTextLine(dic["text_en"], new string[] { "\\" });
			}
			else if((long)dictBetweenScene[Data.BetweenScenes.LANGUAGE] == (long)ELanguage.KO)
			{
				str_font_type = Std.FONT_PATH_KR_CN;
				_text_content.text = aldaTix.Std.CSVReader.changeTextLine(dic["text_kr"], new string[] { "\\" });
			}
			else if((long)dictBetweenScene[Data.BetweenScenes.LANGUAGE] == (long)ELanguage.CN)
			{
				str_font_type = Std.FONT_PATH_KR_CN;
				_text_content.text = aldaTix.Std.CSVReader.changeTextLine(dic["text_cn"], new string[] { "\\" });
			}
			else
			{
				_text_content.text = aldaTix.Std.CSVReader.changeTextLine(dic["text"], new string[] { "\\" });
			}

			_text_content.font = Std.getFontFile(str_font_type);
			_text_level.font = Std.getFontFile(str_font_type);
			_text_title.font = Std.getFontFile(str_font_type);

			// The skip button appears only when skip is true.
			button_skip.gameObject.SetActive( skip );

		}

		public void OnClick_story()
		{

			// sound
			_sound.play("SE/ok");

			Dictionary<string, object> dic = Data.SaveData.getDic();
			// Bit _index of the viewed mask marks a chapter as seen; for index 3 the code tests
			// and sets mask 8. The save is written only when the bit was clear. The shift is done
			// on int, so it covers indexes up to 30.
			if ((((long)dic[Data.SaveData.POST_LOVES_LOOKED]) & (1 << _index)) == 0 )
			{
				dic[Data.SaveData.POST_LOVES_LOOKED] = ((long)dic[Data.SaveData.POST_LOVES_LOOKED]) | (1 << _index);
				Data.SaveData.setDic(dic);
			}

			click ();

		}
		public void OnClick_skip()
		{
			// sound
			_sound.play("SE/ok");

			clickSkip ();

		}
		public void OnClick_close()
		{
			// sound
			_sound.play("SE/ng");

			gameObject.SetActive(false);
		}

		/// <summary>
		/// Uses the same index-to-mode mapping as click, with indexes outside 1 to 7 falling back
		/// to BASIC. It then loads the Game scene, or SelectEventCard for index 2 (HELL).
		/// </summary>
		private void clickSkip()
		{
			//sound
			_sound.bgmStop(0.1f);

			string nextScene = "Game";

			Std.GameMode mode = Std.GameMode.BASIC;
			switch (_index)
			{
			case 1:
				mode = Std.GameMode.DARK_AGES;
				break;
			case 2:
				mode = Std.GameMode.HELL;
				nextScene = "SelectEventCard";
				break;
			case 3:
				mode = Std.GameMode.TORIAGE;
				break;
			case 4:
				mode = Std.GameMode.THE_ONE;
				break;
			case 5:
				mode = Std.GameMode.UNDERSTANDING;
				break;
			case 6:
				mode = Std.GameMode.SACRIFICE;
				break;
			case 7:
				mode = Std.GameMode.RAINBOW;
				break;
			default:
				break;
			}

			Dictionary<string, object> betweenScenes = Data.BetweenScenes.getDic();
			betweenScenes[Data.BetweenScenes.GAME_MODE] = (long)mode;
			Data.BetweenScenes.setDic(betweenScenes);

			_directChangeScene.changeScene(nextScene);
		}

		/// <summary>
		/// Stores the mode, then loads the chapter's own scene named "PostLoves" plus the index,
		/// such as PostLoves4 for THE_ONE.
		/// </summary>
		private void click()
		{
			Std.GameMode mode = Std.GameMode.BASIC;
			switch (_index)
			{
				case 1:
					mode = Std.GameMode.DARK_AGES;
					break;
				case 2:
					mode = Std.GameMode.HELL;
					break;
				case 3:
					mode = Std.GameMode.TORIAGE;
					break;
				case 4:
					mode = Std.GameMode.THE_ONE;
					break;
				case 5:
					mode = Std.GameMode.UNDERSTANDING;
					break;
				case 6:
					mode = Std.GameMode.SACRIFICE;
					break;
				case 7:
					mode = Std.GameMode.RAINBOW;
					break;
				default:
					break;
			}

			_sound.bgmStop(0.1f);

			Dictionary<string, object> betweenScenes = Data.BetweenScenes.getDic();
			betweenScenes[Data.BetweenScenes.GAME_MODE] = (long)mode;
			Data.BetweenScenes.setDic(betweenScenes);

			_directChangeScene.changeScene("PostLoves" + _index);
		}
	}
}
