/*
 * Menu for starting practice and tutorial games. Start loads the language CSV, picks the text
 * column and font from the stored language, and starts the common BGM. Each button opens a dialog
 * and stages a scene name and game mode in fields. The dialog's first button runs jump, which
 * stops the music, writes the staged mode to BetweenScenes under GAME_MODE and loads the scene.
 * LanguageOnClick cycles the stored language and refreshes both the swapped objects and the fields
 * used for later dialog text.
 */
using UnityEngine;
using System.Collections.Generic;
using aldaTix.Std;
using aldaTix.Sound;
using aldaTix.i;
using Zalletix.Data;
using Zalletix.Setting;
using Shephy;

namespace Zalletix.StartMenu
{
    public class PracticeMenu : MonoBehaviour {

        [SerializeField] private GameObject _iDialog;
        [SerializeField] private GameObject _iDialogPractice;
        [SerializeField] private elteRo.Scene.DirectChangeScene _directChangeScene;

		/// <summary>
		/// Game mode staged by the last button pressed and read by jump; _sceneName is staged the
		/// same way.
		/// </summary>
		long _type;
		Sound _sound;
        private string _sceneName = string.Empty;

        private List<Dictionary<string, string>> _list_language;
        private string _language_type;
        private string _str_font_type;
        [SerializeField] ChangeLanguage _changeLanguage;	// 言語切り替え

        // Use this for initialization
        void Start () {
            Resources.UnloadUnusedAssets();

            _list_language = CSVReader.getCSV("CSV/language");

            //言語設定を読み込む
            var dic = BetweenScenes.getDic();
            // Japanese, and any unmatched value, uses the plain text column; EN keeps the JP/EN
            // font.
            _language_type = "text";
            _str_font_type = Shephy.Std.FONT_PATH_JP_EN;
            if((long)dic[BetweenScenes.LANGUAGE] == LanguageType.EN) _language_type = "text_en";
            else if ((long)dic[BetweenScenes.LANGUAGE] == LanguageType.KR)
            {
                _str_font_type = Shephy.Std.FONT_PATH_KR_CN;
                _language_type = "text_kr";
            }
            else if ((long)dic[BetweenScenes.LANGUAGE] == LanguageType.CN)
            {
                _str_font_type = Shephy.Std.FONT_PATH_KR_CN;
                _language_type = "text_cn";
            }

            _sound = Sound.getInstance();
			_sound.bgm("BGM/1_common",1,1);
        }
        
        // Update is called once per frame
        void Update () {
            
        }

		public void OnClick_practice1(){
			_sound.play("SE/dialog");
			aldaTix.i.IDialog2 d = _iDialogPractice.GetComponent<IDialog2>().show();
			
			_sceneName = "Game";
			// The mode is written to BetweenScenes only when jump runs from the dialog's first
			// button.
			_type = (long)Shephy.Setting.MODE.CARD_SURVIVAL_TURN6;

			//StoryController Scene CanvasのNextボタンに以下の処理を追加。
			//ここをコメントアウトして、StartMenuでモードを選択することで、直接ゲーム開始ができる。
			//ダイアログからのゲームスタートは、タイトル画面でのストーリー再生の確認のためなので。
			d.setClickEvent(0, jump);

			d.setContentFont(0,_str_font_type);
			d.setContent(0,_list_language[(int)DIALOG_CONSTANT.TUTORIAL_1][_language_type]);
			d.setContentFont(1,_str_font_type);
			d.setContent(1,_list_language[(int)DIALOG_CONSTANT.PRACTICE_1][_language_type]);
			d.setContentFont(2,_str_font_type);
			// Slot 2 text passes through changeTextLine and then changeTextComma before display;
			// practice2 does the same with PRACTICE_2_ADD.
			string str_add = CSVReader.changeTextLine(_list_language[(int)DIALOG_CONSTANT.PRACTICE_1_ADD][_language_type]);
			str_add = CSVReader.changeTextComma(str_add);
			d.setContent(2,str_add);
		}
		public void OnClick_practice2(){
			_sound.play("SE/dialog");
			aldaTix.i.IDialog2 d = _iDialogPractice.GetComponent<IDialog2>().show();

			_sceneName = "Game";
			_type = (long)Shephy.Setting.MODE.CARD_SURVIVAL_TURN18;

			//StoryController Scene CanvasのNextボタンに以下の処理を追加。
			//ここをコメントアウトして、StartMenuでモードを選択することで、直接ゲーム開始ができる。
			//ダイアログからのゲームスタートは、タイトル画面でのストーリー再生の確認のためなので。
			d.setClickEvent(0, jump);
			
			d.setContentFont(0,_str_font_type);
			d.setContent(0,_list_language[(int)DIALOG_CONSTANT.TUTORIAL_1][_language_type]);
			d.setContentFont(1,_str_font_type);
			d.setContent(1,_list_language[(int)DIALOG_CONSTANT.PRACTICE_1][_language_type]);
			d.setContentFont(2,_str_font_type);
			string str_add = CSVReader.changeTextLine(_list_language[(int)DIALOG_CONSTANT.PRACTICE_2_ADD][_language_type]);
			str_add = CSVReader.changeTextComma(str_add);
			d.setContent(2,str_add);
		}
		public void OnClick_tutorial(){
			_sound.play("SE/dialog");
			// The tutorial uses the other dialog object and fills only two slots.
			aldaTix.i.IDialog2 d = _iDialog.GetComponent<IDialog2>().show();
			
			_sceneName = "Game";
			_type = (long)Shephy.Setting.MODE.TUTORIAL;
			d.setClickEvent(0, jump);
			d.setContentFont(0,_str_font_type);
			d.setContent(0,_list_language[(int)DIALOG_CONSTANT.TUTORIAL_1][_language_type]);
			d.setContentFont(1,_str_font_type);
			d.setContent(1,_list_language[(int)DIALOG_CONSTANT.PRACTICE_3_STORY][_language_type]);
		}
		
		/// <summary>
		/// Reads _type and _sceneName when clicked, so it uses the values staged by whichever
		/// button opened the dialog last.
		/// </summary>
		private void jump(){
			_sound.bgmStop(0.1f);
			var dic = BetweenScenes.getDic();
			dic[BetweenScenes.GAME_MODE] = _type;
			BetweenScenes.setDic(dic);
			_directChangeScene.changeScene(_sceneName);
		}
		
		public void OnClick_return(){
			_sound.bgmStop(0.1f);
			_sound.play("SE/ng");
			_directChangeScene.changeScene("StartMenu");
		}

        public void LanguageOnClick()
        {
            _sound.play("SE/ok");
            var dic = BetweenScenes.getDic();
            long data = (long)dic[BetweenScenes.LANGUAGE];
            // Cycles through 0..3; for example, 3 becomes 4 and wraps to 0.
            data++;
            if (data >= 4) data = 0;
            dic[BetweenScenes.LANGUAGE] = data;
            BetweenScenes.setDic(dic);
            // ChangeLanguage reads the value just stored, so setDic must come first.
            _changeLanguage.changeLanguage();

            {
                var set = (long)dic[BetweenScenes.LANGUAGE];
                // Only values from LANGUAGE.JP to LANGUAGE.KR inclusive go through the switch; any
                // other value falls back to the plain text column and the JP/EN font.
                if (set >= (int)LANGUAGE.JP && set <= (int)LANGUAGE.KR)
                {
                    switch ((LANGUAGE)set)
                    {
                        case LANGUAGE.EN: _language_type = "text_en"; _str_font_type = Shephy.Std.FONT_PATH_JP_EN; break;
                        case LANGUAGE.JP: _language_type = "text"; _str_font_type = Shephy.Std.FONT_PATH_JP_EN; break;
                        case LANGUAGE.KR: _language_type = "text_kr"; _str_font_type = Shephy.Std.FONT_PATH_KR_CN; break;
                        case LANGUAGE.CN: _language_type = "text_cn"; _str_font_type = Shephy.Std.FONT_PATH_KR_CN; break;
                    }
                }
                else
                {
                    _language_type = "text"; _str_font_type = Shephy.Std.FONT_PATH_JP_EN;
                }
            }
           

        }
    }
}
