/*
 * Steps a tutorial overlay through the pages in _go_content, showing one at a time from page 2,
 * and reports progress through GameController._navigationCount. Next moves to the following page
 * inside the overlay. Close also advances but hides the overlay so play continues, and re-enabling
 * it shows the new page. Ending sets the first-play flag in save data and destroys the overlay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using aldaTix.Sound;
using Zalletix.Data;

namespace Zalletix.Game{
	public class Navigation : MonoBehaviour {
		[SerializeField] GameObject _go_howTo;
		[SerializeField] GameObject _go_enemy;
		[SerializeField] GameObject[] _go_content;
		DrawManager _drawManager;
		GameObject _canvas;
		Sound _sound;
		int _index = 2;
		/// <summary>
		/// Reaching any of these page indices increments the counter; for example, moving from page
		/// 4 to page 5 adds one.
		/// </summary>
		int[] _navigationTbl = {5, 6, 9, 10, 12, 13};

		void Start () {
			_sound = Sound.getInstance();
			foreach( GameObject go in _go_content) {
				go.SetActive(false);
			}
			_sound.play( "SE/dialog" );
			_go_content[_index].SetActive(true);
			_canvas = gameObject.transform.parent.gameObject;
			_drawManager = GameObject.Find( "SP_DrawManager" ).GetComponent<DrawManager>();
		}

		/// <summary>
		/// Skips page 2 because Start shows it on the first activation, and OnEnable runs before
		/// Start then; later re-enables show the page that a close advanced to.
		/// </summary>
		void OnEnable() {
			if( _index != 2 ) {
				_go_content[_index].SetActive(true);
			}
		}

		void Update () {
		}

		public void OnClick_end() {
			_sound.play( "SE/ok" );
			Dictionary<string, object> dic = SaveData.getDic();
			dic[SaveData.FIRST_PLAY] = (long)((int)(long)dic[SaveData.FIRST_PLAY] | SaveData.FIRST_PLAY_GAME);
			SaveData.setDic( dic );
			GameController._navigationCount = 0;
			GameController._goNavigation = null;
			Destroy(gameObject);
		}

		public void OnClick_close() {
			_sound.play( "SE/ok" );
			_go_content[_index].SetActive(false);
			_index++;
			// Clamps at the last page instead of wrapping.
			if( _go_content.Length <= _index ) {
				_index = _go_content.Length - 1;
			}
			if( 0 <= Array.IndexOf( _navigationTbl, _index )){
				GameController._navigationCount++;
			}
			gameObject.SetActive(false);
			// Odd counts from 3 to 11 preselect the first hand card, while a count of 2 shows the
			// long-tap hint instead.
			if( GameController._navigationCount == 3 ||
				GameController._navigationCount == 5 ||
				GameController._navigationCount == 7 ||
				GameController._navigationCount == 9 ||
				GameController._navigationCount == 11) {
				_drawManager.selectFirstHandCard();
			}
			if( GameController._navigationCount == 2 ) {
				GameController._goLongTap.SetActive(true);
			}
		}

		public void OnClick_next() {
			_sound.play( "SE/ok" );
			_go_content[_index].SetActive(false);
			_index++;
			if( _go_content.Length <= _index ) {
				_index = _go_content.Length - 1;
			}
			if( 0 <= Array.IndexOf( _navigationTbl, _index )){
				GameController._navigationCount++;
			}

			_go_enemy.SetActive( _index == 7 ? true : false );
			_go_content[_index].SetActive(true);
		}

		public void OnClick_howTo() {
			_sound.play( "SE/ok" );
			GameObject go = Instantiate(_go_howTo);
			go.transform.SetParent(_canvas.transform, false);
		}
	}
}
