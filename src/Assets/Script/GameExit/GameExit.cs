/*
 * Handles the Escape key, which Unity reports for the Android back button. Each press first closes
 * the most recently registered overlay, and only when none remain does it show a quit dialog whose
 * first button exits the application. Overlays are registered through setData and kept in a stack.
 * The static _canUpdate flag, shared by all instances, blocks further Escape handling while a
 * close or the dialog is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using aldaTix.Sound;
using aldaTix.i;
using aldaTix.Std;
using Shephy;
using Zalletix.Data;

namespace Zalletix.GameExit{
	public class GameExit : MonoBehaviour {
		[SerializeField]GameObject _go_iDialog;
		[SerializeField]Canvas _canvas;
		static bool _canUpdate = true;
		List<Dictionary<string, string>> _list_language;
		string _language_type;
		string _strFontType;
		[SerializeField]Stack<GameObject> _stack = new Stack<GameObject>();
		GameObject _iDialog;

		void Start () {
		}

		void Update () {
			if (Input.touchCount >= 2) {
				return;
			}
			if( !_canUpdate ) {
				return;
			}
			if( _canvas == null ) {
				return;
			}
			if( Input.GetKeyUp( KeyCode.Escape ) && _iDialog == null ) {
				StartCoroutine( setDialog() );
			}

		}

		IEnumerator setDialog() {
			_canUpdate = false;
			// Entries that were already destroyed compare equal to null in Unity and are skipped.
			// One live overlay is destroyed per press, and input resumes after half a second.
			while( _stack.Count >= 1 ) {
				GameObject go = _stack.Pop();
				if( go == null ) {
					continue;
				}
				Destroy( go );
				yield return new WaitForSeconds( 0.5f );
				_canUpdate = true;
				yield break;
			}
			IDialog2 iDialog = _go_iDialog.GetComponent<IDialog2>().show(_canvas);
			iDialog.setClickEvent(0, gameQuit );

			// The texts come from rows 1 and 52 of the language CSV, in the column for the current
			// language. Any other language uses the plain text column, and Korean and Chinese also
			// switch the font.
			_list_language = CSVReader.getCSV( "CSV/language" );
			Dictionary<string, object> dic_betweenscenes = BetweenScenes.getDic();
			_language_type = "text";
			_strFontType = Std.FONT_PATH_JP_EN;
			if( (long)dic_betweenscenes[BetweenScenes.LANGUAGE] == LanguageType.EN ) {
				_language_type = "text_en";
			}
			else if( (long)dic_betweenscenes[BetweenScenes.LANGUAGE] == LanguageType.KR) {
				_strFontType = Std.FONT_PATH_KR_CN;
				_language_type = "text_kr";
			}
			else if( (long)dic_betweenscenes[BetweenScenes.LANGUAGE] == LanguageType.CN) {
				_strFontType = Std.FONT_PATH_KR_CN;
				_language_type = "text_cn";
			}
			iDialog.setContentFont( 0, _strFontType);		
			iDialog.setContent( 0, _list_language[1][_language_type] );
			iDialog.setContentFont( 1, _strFontType);		
			iDialog.setContent( 1, _list_language[52][_language_type] );
			yield return new WaitForSeconds( 0.5f );
			_canUpdate = true;
		}
		public void setData( GameObject go ) {
			_stack.Push(go);
		}

		void  gameQuit() {
			Application.Quit();
		}

		public class Exit : IUpdate {
			public void update() {
		        Application.Quit();
			}
		}
	}
}
