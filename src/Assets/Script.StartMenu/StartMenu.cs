/*
 * Runs the start menu. Start picks the CSV text column and font from the saved language, then
 * shows either the paid or the free title. For free players it also shows how many daily games
 * remain. The basic and challenge buttons fill a confirmation dialog whose first button calls
 * jump; jump stores the mode those handlers chose and loads their scene. The other buttons play a
 * sound and change scene directly, and LanguageOnClick cycles the saved language and refreshes the
 * text settings.
 */
using UnityEngine;
using UnityEngine.UI;
using Shephy;
using System.Collections.Generic;
using Zalletix.Data;

namespace Zalletix.StartMenu
{
    public class StartMenu : MonoBehaviour {

	    #region インスペクター

	    [SerializeField]
	    private GameObject _iDialog = null;
	    [SerializeField]
	    private GameObject _go_dialogStory = null;
	    [SerializeField]
	    private GameObject _menu_title = null;
	    [SerializeField]
	    private GameObject _menu_titleplus = null;
	    [SerializeField]
	    private GameObject _iDialogOne = null;
	    [SerializeField]
	    private elteRo.Scene.DirectChangeScene _directChangeScene = null;
	    [SerializeField]
	    private GameObject _go_text = null;
	    [SerializeField]
	    private GameObject _go_text_en = null;
	    [SerializeField]
		private GameObject _go_text_kr = null;
	    [SerializeField]
	    private GameObject _go_text_cn = null;

		#endregion

	    /// <summary>
	    /// Set by OnClick_basic or OnClick_challenge and read later by jump when the dialog is
	    /// confirmed.
	    /// </summary>
	    private string _sceneName = string.Empty;
	    private long _type;
	
	    private aldaTix.Sound.Sound _sound;
	
	    [SerializeField]
	    private Setting.ChangeLanguage _changeLanguage;
        /// <summary>
        /// Rows of CSV/language, each mapping a column name such as "text" or "text_en" to a
        /// string; _language_type picks the column.
        /// </summary>
        private List<Dictionary<string,string>> _list_language;
        private string _language_type;
		private string _str_font_type;

        // Use this for initialization
	    void Start () {
		    Resources.UnloadUnusedAssets();
		    _go_dialogStory.SetActive(false);
		    _list_language = aldaTix.Std.CSVReader.getCSV("CSV/language");
		    Dictionary<string,object> saveData = BetweenScenes.getDic();
		    _language_type = "text";
			// Defaults are the "text" column and the JP/EN font; EN changes only the column, while
			// KR and CN also switch font.
			_str_font_type = Std.FONT_PATH_JP_EN;
		    if((long)saveData[BetweenScenes.LANGUAGE] == LanguageType.EN){
			    _language_type = "text_en";
		    }else if((long)saveData[BetweenScenes.LANGUAGE] == LanguageType.KR){
				_language_type = "text_kr";
				_str_font_type = Std.FONT_PATH_KR_CN;
			}else if((long)saveData[BetweenScenes.LANGUAGE] == LanguageType.CN){
				_language_type = "text_cn";
				_str_font_type = Std.FONT_PATH_KR_CN;
			}
		    Dictionary<string,object> payment = PaymentData.getDic();
		    // IS_PAY equal to 1 shows the plus title and skips the remaining-games display.
		    if((long)payment[PaymentData.IS_PAY] == 1){
			    _menu_title.SetActive(false);
			    _menu_titleplus.SetActive(true);
		    }else{
			    _menu_title.SetActive(true);
			    _menu_titleplus.SetActive(false);
			    RemainNumberDisp((long)saveData[BetweenScenes.LANGUAGE]);
            }
		    _sound = aldaTix.Sound.Sound.getInstance();
		    _sound.bgm("BGM/1_common",1.0f,1.0f);
	    }

	    /// <summary>
	    /// Chooses the text group by raw code: 1 gives _go_text_en, 3 gives _go_text_kr, 2 gives
	    /// _go_text_cn, and any other value gives _go_text.
	    /// </summary>
	    private void RemainNumberDisp(long language){
		    Dictionary<string,object> saveData = SaveData.getDic();
		    GameObject text = _go_text;
		    if(language == 1){
			    text = _go_text_en;
			}else if(language == 3){
				text = _go_text_kr;
			}else if(language == 2){
				text = _go_text_cn;
			}

		    // Below one game left, Text_last replaces the message and count; the children are
		    // looked up by name.
		    if((long)saveData[SaveData.ONEDAY_GAME_COUNT] < 1){
			    text.transform.Find("Text_mes").gameObject.SetActive(false);
			    text.transform.Find("Text_count").gameObject.SetActive(false);
			    text.transform.Find("Text_last").gameObject.SetActive(true);
		    }else{
			    text.transform.Find("Text_mes").gameObject.SetActive(true);
			    text.transform.Find("Text_count").gameObject.SetActive(true);
			    text.transform.Find("Text_last").gameObject.SetActive(false);
			    text.transform.Find("Text_count").GetComponent<Text>().text = saveData[SaveData.ONEDAY_GAME_COUNT].ToString();
		    }
	    }

	    // Update is called once per frame
	    void Update () {
	
	    }

	    public void OnClick_basic(){
		    Dictionary<string,object> saveData = SaveData.getDic();
		    Dictionary<string,object> payment = PaymentData.getDic();
		    // A free player with no games left today goes to Upgrade instead, after PREVIOUS_SCENE
		    // is set to 1.
		    if((long)payment[PaymentData.IS_PAY] != 1 && (long)saveData[SaveData.ONEDAY_GAME_COUNT] < 1){
			    Dictionary<string,object> betweenScenes = BetweenScenes.getDic();
			    betweenScenes[BetweenScenes.PREVIOUS_SCENE] = (long)1;
			    BetweenScenes.setDic(betweenScenes);
			    _directChangeScene.changeScene("Upgrade");
			    return;
		    }
		    _sound.play ("SE/dialog");
		    // Dialog slot 0 gets CSV row 1 and slot 1 gets row 4, each with its font set before
		    // its text.
		    aldaTix.i.IDialog2 check = _iDialog.GetComponent<aldaTix.i.IDialog2>().show(null);
		    _sceneName = "Game";
		    _type = (long)Std.GameMode.BASIC;
			check.setClickEvent (0, jump);
		    check.setContentFont (0, _str_font_type);
		    check.setContent (0, _list_language[1][_language_type]);
		    check.setContentFont (1, _str_font_type);
		    check.setContent (1, _list_language[4][_language_type]);
	    }
	    public void OnClick_challenge(){
		    _sound.play ("SE/dialog");
		    aldaTix.i.IDialog2 check = _iDialog.GetComponent<aldaTix.i.IDialog2>().show(null);
		    _sceneName = "Game";
		    _type = (long)Std.GameMode.CHALLENGE;
			check.setClickEvent (0, jump);
		    check.setContentFont (0, _str_font_type);
		    check.setContent (0, _list_language[1][_language_type]);
		    Dictionary<string,object> saveData = SaveData.getDic();
		    // The challenge score is appended on a new line, after the row 5 label and a
		    // full-width colon.
		    string text = "\n" + _list_language[5][_language_type] + "：" + saveData[SaveData.CHALLENGE_SCORE];
		    check.setContentFont (1, _str_font_type);
		    check.setContent (1, _list_language[6][_language_type] + text);
	    }


	    /// <summary>
	    /// Confirm handler for both dialogs: it stops the BGM, records _type as GAME_MODE, then
	    /// loads _sceneName.
	    /// </summary>
	    private void jump(){
		    _sound.bgmStop(0.1f);
		    Dictionary<string,object> betweenScenes = BetweenScenes.getDic();
		    betweenScenes[BetweenScenes.GAME_MODE] = (long)_type;
		    BetweenScenes.setDic(betweenScenes);
		    _directChangeScene.changeScene(_sceneName);
	    }

	    public void OnClick_Menu(){
		    _sound.play ("SE/ok");
		    _directChangeScene.changeScene("Menu");
	    }
	    public void OnClick_PracticeMenu(){
		    _sound.play ("SE/ok");
		    _directChangeScene.changeScene("PracticeMenu");
	    }
	    public void OnClick_PostLoves(){
		    // Only this exit stops the BGM before changing scene.
		    _sound.bgmStop(0.1f);
		    _sound.play ("SE/ok");
		    _directChangeScene.changeScene("PostLoves");
	    }
	    public void OnClick_Upgrade(){
		    _sound.play ("SE/ok");
		    _directChangeScene.changeScene("Upgrade");
	    }

	    public void OnClick_banner(){
		    _sound.play ("SE/ok");
		    Application.OpenURL("http://www.publisher.example/shephy/shephy_info.html");
	    }

	    public void OnClick_Title(){
		    _sound.play ("SE/ok");
		    _directChangeScene.changeScene("Title");
	    }

	    /// <summary>
	    /// Cycles the saved language code 0, 1, 2, 3 and back to 0, e.g. 3 becomes 4 and wraps to
	    /// 0. ChangeLanguage is called with -1 only after the new code is saved. The switch then
	    /// resets the CSV column and font, with any unmatched code falling back to "text" and the
	    /// JP/EN font.
	    /// </summary>
	    public void LanguageOnClick(){
		    _sound.play ("SE/ok");
		    Dictionary<string,object> betweenScenes = BetweenScenes.getDic();
		    long lang = (long)betweenScenes[BetweenScenes.LANGUAGE];
		    lang++;
		    if(lang >= 4) lang = 0;
		    betweenScenes[BetweenScenes.LANGUAGE] = lang;
		    BetweenScenes.setDic(betweenScenes);
		    _changeLanguage.changeLanguage(-1);
		    switch((long)betweenScenes[BetweenScenes.LANGUAGE]){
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
		    default:
			    _language_type = "text";
			    _str_font_type = Std.FONT_PATH_JP_EN;
			    break;
		    }

		    Dictionary<string,object> payment = PaymentData.getDic();
		    // The remaining-games text is refreshed only for free players, since the paid title
		    // hides it.
		    if((long)payment[PaymentData.IS_PAY] != 1){
			    RemainNumberDisp((long)betweenScenes[BetweenScenes.LANGUAGE]);
            }
	    }
    }
}
