/*
 * Handles the in-game menu buttons: reset, trash list, exclusion list and the menu dialog. The
 * trash and exclusion handlers fill DialogDeckScroll and then set its two text slots through
 * IDialog2. Each uses a language column and font chosen from the LANGUAGE setting, with a title
 * from the CSV and a message that is filled only when the list is empty. Every handler except
 * reset is ignored while tutorial navigation is active.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Zalletix.Data;

namespace Zalletix.Game {
	public class GameMenu : MonoBehaviour {
		[SerializeField] private DialogDeckScroll _dialogDeckScroll;
		[SerializeField] private GameObject _go_dialogMenu;
		
		[SerializeField] private elteRo.Scene.MChangeScene _mChangeScene;
		
		[SerializeField] private GameObject _go_checkActive_mi;
		[SerializeField] private MakeISelector _sp_mi;
		
		private aldaTix.i.IDialog2 _iDialog2;

		private List<Dictionary<string, string>> _list_language;
		private string _language_type;
		private string _strFontType;

		// Use this for initialization
		void Start () {
			_go_dialogMenu.SetActive(false);
			// Loaded once per scene; each row maps a column name such as "text" or "text_en" to
			// its string.
			_list_language = aldaTix.Std.CSVReader.getCSV("CSV/language");
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		
		// リセットボタン
		public void OnClick_reset(){
			Dictionary<string, object> dic_break = BreakData.getDic();
			// Clearing IS_SAVE before leaving the scene means GameController.Start will not resume
			// the abandoned game.
			dic_break[BreakData.IS_SAVE] = (long)0;
			BreakData.setDic(dic_break);
			
			_mChangeScene.OnClick();
		}
		
		// カード捨て札一覧
		public void OnClick_Trash(){
			// チュートリアルナビ表示中はクリックさせない
			if(GameController._navigationCount != 0){
				return;
			}
			
			_dialogDeckScroll.StartTrash();
			// show returns the IDialog2 whose slot 0 (title) and slot 1 (message) are filled
			// below.
			_iDialog2 = _dialogDeckScroll.GetComponent<aldaTix.i.IDialog2>().show(null);
			
			// 言語設定
			Dictionary<string, object> dic_save = BetweenScenes.getDic();
			// Defaults to the "text" column with the JP/EN font. EN keeps that font, KR and CN
			// switch to the KR/CN font, and any other value falls back to the defaults.
			_language_type = "text";
			_strFontType = Shephy.Std.FONT_PATH_JP_EN;
			if((long)dic_save[BetweenScenes.LANGUAGE] == LanguageType.EN){
				_language_type = "text_en";
			}else if((long)dic_save[BetweenScenes.LANGUAGE] == LanguageType.KR) {
				_language_type = "text_kr";
				_strFontType = Shephy.Std.FONT_PATH_KR_CN;
			}else if((long)dic_save[BetweenScenes.LANGUAGE] == LanguageType.CN) {
				_language_type = "text_cn";
				_strFontType = Shephy.Std.FONT_PATH_KR_CN;
			}
			
			_iDialog2.setContentFont(0, _strFontType);
			_iDialog2.setContent(0, _list_language[17][_language_type]);
			
			List<Shephy.CardEvent> list = Shephy.ManagerDeck.getTrashCardDraw();
			// Slot 1 gets the message only when the trash list is empty; otherwise it is cleared
			// to string.Empty.
			string str = ((list.Count < 1)?_list_language[18][_language_type]:string.Empty);
			_iDialog2.setContentFont(1, _strFontType);
			_iDialog2.setContent(1, str);
		}
		
		// 除外カードリスト
		public void OnClick_Exclusion(){
			// チュートリアルナビ表示中はクリックさせない
			if(GameController._navigationCount != 0){
				return;
			}
			
			_dialogDeckScroll.StartExclusion();
			_iDialog2 = _dialogDeckScroll.GetComponent<aldaTix.i.IDialog2>().show(null);
			
			// 言語設定
			Dictionary<string, object> dic_save = BetweenScenes.getDic();
			_language_type = "text";
			_strFontType = Shephy.Std.FONT_PATH_JP_EN;
			if((long)dic_save[BetweenScenes.LANGUAGE] == LanguageType.EN){
				_language_type = "text_en";
			}else if((long)dic_save[BetweenScenes.LANGUAGE] == LanguageType.KR) {
				_language_type = "text_kr";
				_strFontType = Shephy.Std.FONT_PATH_KR_CN;
			}else if((long)dic_save[BetweenScenes.LANGUAGE] == LanguageType.CN) {
				_language_type = "text_cn";
				_strFontType = Shephy.Std.FONT_PATH_KR_CN;
			}

			_iDialog2.setContentFont(0, _strFontType);
			_iDialog2.setContent(0, _list_language[19][_language_type]);

			List<Shephy.CardEvent> list = Shephy.ManagerDeck.getExclusionDraw();
			List<Shephy.CardSheep> list_sheep = Shephy.ManagerField.getCopyExclusionCard();
			// The exclusion list counts as empty only when there are neither excluded event cards
			// nor excluded sheep cards.
			string str = ((list.Count + list_sheep.Count < 1)?_list_language[20][_language_type]:string.Empty);
			_iDialog2.setContentFont(1, _strFontType);
			_iDialog2.setContent(1, str);
		}
		
		// メニュー表示
		public void OnClick_dialogMenu(){
			// チュートリアルナビ表示中はクリックさせない
			if(GameController._navigationCount != 0){
				return;
			}

			// If the selector's check object is showing, its pending selection is cancelled before
			// the menu opens.
			if(_go_checkActive_mi != null){
				if(_go_checkActive_mi.activeInHierarchy){
					_sp_mi.checkEtcClickCancel();
				}
			}
			
			aldaTix.Sound.Sound sound = aldaTix.Sound.Sound.getInstance();
			sound.play("SE/dialog");
			
			_go_dialogMenu.SetActive(true);
			// Moving the menu to last sibling draws it above the other UI under the same parent.
			_go_dialogMenu.transform.SetAsLastSibling();
		}
	}
}
