/*
 * Runs the in-game pause menu. It reads the game mode, language and payment state that earlier
 * scenes stored in shared dictionaries, sets up the rule and restart buttons once in Start, and
 * then answers the menu's button clicks. Most handlers fill a shared dialog component slot by slot
 * with a font and a text taken from a CSV row and language column, then bind its buttons to the
 * private jump methods. Each path that leaves the scene writes IS_SAVE as 0 into BreakData before
 * changing scene. Start must run before any click handler, since it caches the sound player and
 * the payment flag that the handlers read.
 */
using System.Collections.Generic;
using UnityEngine;
using aldaTix;
using aldaTix.Std;
using elteRo.Scene;
using Shephy;
using Zalletix.Setting;
using System;
using UnityEngine.Events;
using Zalletix.Data;
using UnityEngine.UI;
using aldaTix.Sound;
using aldaTix.i;

namespace Zalletix.Game {
    public class DialogMenu : MonoBehaviour {
        //------------------------------------------
        [SerializeField] Canvas _canvas;
        [SerializeField] GameObject _iDialog;
        [SerializeField] GameObject _go_setting;
        [SerializeField] GameObject _go_howTo;
        [SerializeField] GameObject _go_dialogRule;
        [SerializeField] GameObject _go_retryUpgrade;
        [SerializeField] DirectChangeScene _directChangeScene;
        [SerializeField] GameObject[] _go_iSetting;
        [SerializeField] Button _button_rule;
        [SerializeField] Button _button_restart;

        //------------------------------------------
        Std.GameMode _gameMode;
        Sound _sound;
        /// <summary>
        /// Holds the most recent settings window created by OnClick_setting; Update watches for it
        /// to turn null to know the window has closed.
        /// </summary>
        GameObject _setting;
        bool _settingStatus;
        [SerializeField] ChangeLanguage changelanguage;
        [SerializeField] MakeISelector _makeISelector;
        [SerializeField] GameController _gamecontroller;
        /// <summary>
        /// True when the player has not paid. Game end then shows a different message, and restart
        /// asks through a dialog instead of reloading at once.
        /// </summary>
        bool _noUpdate;
        //------------------------------------------
        void Awake () {
          }
        // Use this for initialization
        void Start () {
            //---
            Dictionary<string, System.Object> p_dicBetween = BetweenScenes.getDic ();
            // The stored value is boxed, so it is unboxed as long first and then cast to the enum;
            // unboxing straight to GameMode would throw.
            _gameMode = (Std.GameMode) (long) p_dicBetween[BetweenScenes.GAME_MODE];
            _button_rule.gameObject.SetActive(false); //default OFF(for low spec devise)
            // Only these three modes get a non-interactable rule button; every other mode,
            // including the practice and postLoves modes that OnClick_rule fills in, gets an
            // interactable one.
            switch (_gameMode) {
                case Std.GameMode.BASIC:
                case Std.GameMode.CHALLENGE:
                case Std.GameMode.TUTORIAL:
                    _button_rule.interactable = false;
                    break;
                default:
                    _button_rule.interactable = true;
                    break;
            }
            _button_rule.gameObject.SetActive(true); //DialogMenu2のvoid Awake() においてbuttonがactiveだと_dialogMenu.OnClick_rule()が発動し
						                                                        //参照先がnullのためエラーが出る。
            //-----------------------------------------
            {
                // Restart starts enabled and is only turned off in the unpaid branch below.
                _button_restart.interactable = true;
                //--
                Dictionary<string,object> p_dic = SaveData.getDic();
                Dictionary<string,System.Object> p_dicPayment = PaymentData.getDic();
                // Paid means IS_PAY equals 1. Example: unpaid with ONEDAY_GAME_COUNT 0 gives
                // _noUpdate true and a disabled restart button; unpaid with count 2 keeps restart
                // enabled but routes it through the dialog.
                if((long)p_dicPayment[PaymentData.IS_PAY]==1L){
                    _noUpdate = false;
                }else{
                    _noUpdate = true;
                    if((long)p_dic[SaveData.ONEDAY_GAME_COUNT]<1L){
                        _button_restart.interactable = false;
                    }
                }
            }
            //-----------------------------------------
            _sound = Sound.getInstance();
        }
        
        // Update is called once per frame
        void Update () {
            // Polled each frame. A destroyed Unity object compares equal to null, so this branch
            // runs once after the settings window is gone: it refreshes the language and dialog
            // texts, then clears the flag so the refresh does not repeat.
            if(_settingStatus){
                if(_setting==null){
                    bool p_isChange = changelanguage.changeLanguage(-1L);
										                    _makeISelector.changeDialogText();
                    _settingStatus = false;
                }
            }
        }

        /// <summary>
        /// Hides the menu, asks every listed ISetting to reset, then lets the game controller
        /// reapply its effect state.
        /// </summary>
        public void OnClick_close () {
            _sound.play( "SE/ng" );
            gameObject.SetActive (false);
            //--
            foreach (GameObject p_go in _go_iSetting) {
                p_go.GetComponent<ISetting> ().resetSetting ();
            }
            //--
            _gamecontroller.SettingEffectState ();
        }

        public void OnClick_setting(){
            _sound.play( "SE/ok" );
            _setting = Instantiate(_go_setting);
            // Passing false keeps the prefab's local layout, rather than its world position, when
            // it is moved under the canvas.
            _setting.transform.SetParent(_canvas.transform,false);
            // Arms the check in Update.
            _settingStatus = true;
        }

        public void OnClick_howTo () {
            _sound.play( "SE/ok" );
            // Unlike the settings window, this one is not tracked, so closing it triggers no
            // refresh.
            GameObject p_result = Instantiate (_go_howTo);
            p_result.transform.SetParent (_canvas.transform, false);
        }

        public void OnClick_gameEnd () {
            List<Dictionary<string, string>> p_language = CSVReader.getCSV ("CSV/language");
            Dictionary<string, System.Object> dicBetween = BetweenScenes.getDic ();
            string langStr = "text";
            // The language picks both the CSV column and the font. English uses "text_en" with the
            // JP/EN font, Korean and Chinese use their own column plus the KR/CN font, and any
            // other value keeps "text" with the JP/EN font. The same mapping is repeated in
            // OnClick_rule and OnClick_reStart.
            string fontPath = Std.FONT_PATH_JP_EN;
            if ((long) dicBetween[BetweenScenes.LANGUAGE] == LanguageType.EN) {
                langStr = "text_en";
            } else if ((long) dicBetween[BetweenScenes.LANGUAGE] == LanguageType.KR) {
                langStr = "text_kr";
                fontPath = Std.FONT_PATH_KR_CN;
            } else if ((long) dicBetween[BetweenScenes.LANGUAGE] == LanguageType.CN) {
                langStr = "text_cn";
                fontPath = Std.FONT_PATH_KR_CN;
            }
            //--
            _sound.play( "SE/dialog" );
            // show returns the component, so this one instance is configured below, with slots
            // addressed by index 0 and 1.
            IDialog2 p_component = _iDialog.GetComponent<IDialog2> ().show (null);
            p_component.setContentFont (0, fontPath);
            p_component.setContent (0, p_language[1][langStr]);
            //--
            string content = string.Empty;
            // Unpaid players get a different second line, which is passed through changeTextLine
            // first.
            if (_noUpdate) {
                content = CSVReader.changeTextLine (p_language[42][langStr], null);
            } else {
                content = p_language[29][langStr];
            }
            p_component.setContentFont (1, fontPath);
            p_component.setContent (1, content);
            //--

            p_component.setClickEvent (0, new UnityAction (jump));
        }

        /// <summary>
        /// Bound as the game-end confirmation. It stops the BGM, marks BreakData as not saved and
        /// writes it back, then loads the title scene.
        /// </summary>
        void jump () {
            //--
            _sound.bgmStop( 0.1f );
            //--
            Dictionary<string, System.Object> p_dic = BreakData.getDic ();
            // The dictionary is changed in place and then handed back to setDic.
            p_dic[BreakData.IS_SAVE] = 0L;
            BreakData.setDic (p_dic);
            //--
            _directChangeScene.changeScene ("title");
        }

        public void OnClick_rule () {
							// Fonts for slots 0 and 1 are set in every mode, but text is set only
							// for the postLoves and practice modes; for any other mode, no text is
							// set here.
							IDialog2 p_component = _go_dialogRule.GetComponent<IDialog2> ().show (null);
            //-----------------------
            Dictionary<string, System.Object> dicBetween = BetweenScenes.getDic ();
            string langStr = "text";
            string fontPath = Std.FONT_PATH_JP_EN;
            if ((long) dicBetween[BetweenScenes.LANGUAGE] == LanguageType.EN) {
                langStr = "text_en";
            } else if ((long) dicBetween[BetweenScenes.LANGUAGE] == LanguageType.KR) {
                langStr = "text_kr";
                fontPath = Std.FONT_PATH_KR_CN;
            } else if ((long) dicBetween[BetweenScenes.LANGUAGE] == LanguageType.CN) {
                langStr = "text_cn";
                fontPath = Std.FONT_PATH_KR_CN;
            }
            //--
            p_component.setContentFont (0, fontPath);
            p_component.setContentFont (1, fontPath);

            if (Std.IsPostlovesMode(_gameMode)) {
                List<Dictionary<string, string>> p_csv = CSVReader.getCSV ("CSV/postLoves");
                // The row is found by matching the "id" column against the mode's integer value as
                // a string. For example, a mode with value 7 looks up id "7".
                string gameModeStr = ((int) _gameMode).ToString ();
                Dictionary<string, string> p_raw = CSVReader.getRaw (p_csv, "id", gameModeStr);
                // The description goes through changeTextLine, with a backslash string passed as
                // its argument, and then through changeTextComma before it fills slot 2.
                string desc = CSVReader.changeTextLine (p_raw[langStr], new string[] { "\\" });
                desc = CSVReader.changeTextComma (desc);
                // Title and level come from language-suffixed columns, with the unsuffixed columns
                // used for any other language.
                if ((long) dicBetween[BetweenScenes.LANGUAGE] == LanguageType.EN) {
                    p_component.setContent (0, p_raw["title_en"]);
                    p_component.setContent (1, p_raw["level_en"]);
                } else if ((long) dicBetween[BetweenScenes.LANGUAGE] == LanguageType.KR) {
                    p_component.setContent (0, p_raw["title_kr"]);
                    p_component.setContent (1, p_raw["level_kr"]);
                } else if ((long) dicBetween[BetweenScenes.LANGUAGE] == LanguageType.CN) {
                    p_component.setContent (0, p_raw["title_cn"]);
                    p_component.setContent (1, p_raw["level_cn"]);
                } else {
                    p_component.setContent (0, p_raw["title"]);
                    p_component.setContent (1, p_raw["level"]);
                }
                p_component.setContentFont (2, fontPath);
                p_component.setContent (2, desc);
            } else if (_gameMode == Std.GameMode.PRACTICE1 || _gameMode == Std.GameMode.PRACTICE2) {
                List<Dictionary<string, string>> p_language = CSVReader.getCSV ("CSV/language");
                p_component.setContentFont (2, fontPath);
                string comment = string.Empty;
                // Practice modes have no level, so slot 1 is emptied.
                p_component.setContent (1, string.Empty);
                if (_gameMode == Std.GameMode.PRACTICE1) {
                    p_component.setContent (0, p_language[54][langStr]);
                    comment = CSVReader.changeTextLine (p_language[50][langStr], null);
                    comment = CSVReader.changeTextComma (comment);
                } else if (_gameMode == Std.GameMode.PRACTICE2) {
                    p_component.setContent (0, p_language[55][langStr]);
                    comment = CSVReader.changeTextLine (p_language[51][langStr], null);
                    comment = CSVReader.changeTextComma (comment);
                }
                p_component.setContent (2, comment);
            }
        }

        public void OnClick_reStart () {
            // Paying players restart at once through jump2. Unpaid players get a dialog whose
            // first button restarts and whose second button only hides the upgrade panel.
            if (_noUpdate) {
                //=====================================
                List<Dictionary<string, string>> p_language = CSVReader.getCSV ("CSV/language");
                Dictionary<string, object> dicBetween = BetweenScenes.getDic ();
                string langStr = "text";
                string fontPath = Std.FONT_PATH_JP_EN;
                if ((long) dicBetween[BetweenScenes.LANGUAGE] == LanguageType.EN) {
                    langStr = "text_en";
                } else if ((long) dicBetween[BetweenScenes.LANGUAGE] == LanguageType.KR) {
                    langStr = "text_kr";
                    fontPath = Std.FONT_PATH_KR_CN;
                } else if ((long) dicBetween[BetweenScenes.LANGUAGE] == LanguageType.CN) {
                    langStr = "text_cn";
                    fontPath = Std.FONT_PATH_KR_CN;
                }
                //--
                //--
                _sound.play( "SE/dialog" );
                IDialog2 p_component = _iDialog.GetComponent<IDialog2> ().show (null);
                p_component.setContentFont (0, fontPath);
                p_component.setContentFont (1, fontPath);

                p_component.setContent (0, p_language[1][langStr]);
                p_component.setContent (1, p_language[41][langStr]);

                p_component.setClickEvent (0, new UnityAction (jump2));
                p_component.setClickEvent (1, new UnityAction (jump3));
                // Moved to the last sibling so it is drawn above the other children of its parent,
                // then shown.
                _go_retryUpgrade.transform.SetAsLastSibling ();
                _go_retryUpgrade.SetActive (true);

            } else {
                _sound.play( "SE/ok" );
                jump2 ();
            }
        }

        /// <summary>
        /// Hides the upgrade panel, clears the saved break state and reloads the Game scene.
        /// </summary>
        void jump2 () {
            //--
            jump3 ();
            //--
            Dictionary<string, System.Object> p_dic = BreakData.getDic ();
            p_dic[BreakData.IS_SAVE] = 0L;
            BreakData.setDic (p_dic);

            //--
            _directChangeScene.changeScene ("Game");
        }

        /// <summary>
        /// Also bound to the dialog's second button, which leaves the player in the current scene.
        /// </summary>
        void jump3 () {
            _go_retryUpgrade.SetActive (false);
        }

        public void click_upgrade () {
            // Fetches the sound player itself instead of using the field cached in Start.
            Sound p_sound = Sound.getInstance ();
            p_sound.play( "SE/ok" );
            //--
            Dictionary<string, System.Object> p_dic = BreakData.getDic ();
            // Applies the same save-state reset as jump and jump2 before leaving for the Upgrade
            // scene.
            p_dic[BreakData.IS_SAVE] = 0L;
            BreakData.setDic (p_dic);

            _directChangeScene.changeScene ("Upgrade");
        }
    }
}
