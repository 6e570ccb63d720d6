/*
 * Shows how-to pages one at a time and cycles through them with wrap-around, using buttons or
 * flicks. Closing either destroys its target object or changes scene.
 */
using UnityEngine;
using aldaTix.Sound;
using elteRo.Scene;
using aldaTix.input;

namespace Zalletix.HowTo{
	public class HowTo : MonoBehaviour {
		[SerializeField]GameObject _go_deleteTarget;
		[SerializeField]GameObject[] _go_content;
		[SerializeField]GameObject[] _go_scrollViewCover;
		[SerializeField]MChangeScene _mChangeScene;
		[SerializeField]Canvas _canvas;
		int _index;
		Sound _sound;
		void Start () {
			_sound = Sound.getInstance();
			foreach( GameObject go in _go_content) {
				go.SetActive(false);
			}
			_go_content[_index].SetActive(true);
		}

		void Update () {
			// A right flick goes to the previous page and a left flick to the next, both without
			// sound.
			if (MFInput.nowType == MFInput.InputType.Flick){
			    if (MFInput.nowDirection == MFInput.DirectionType.Right){
					OnClick_left(false);
			    }else if(MFInput.nowDirection == MFInput.DirectionType.Left) {
					OnClick_right(false);
			    }
			}
		}

		public void OnClick_close() {
			_sound.play( "SE/ng" );
			// With no canvas assigned it destroys _go_deleteTarget; with a canvas it changes scene
			// instead.
			if( _canvas == null ) {
				Destroy(_go_deleteTarget);
			}
			if( _canvas != null ) {
				_mChangeScene.OnClick();
			}
		}

		public void OnClick_left(bool sound) {
			if( sound ) {
				_sound.play( "SE/ok" );
			}
			_go_content[_index].SetActive(false);
			_index--;
			// Wraps to the last page; for example, with 3 pages, index 0 goes to index 2.
			if( 0 > _index ) {
				_index = _go_content.Length - 1;
			}
			_go_content[_index].SetActive(true);
		}
		public void OnClick_right(bool sound) {
			if( sound ) {
				_sound.play( "SE/ok" );
			}
			_go_content[_index].SetActive(false);
			_index++;
			if(_index >= _go_content.Length ) {
				_index = 0;
			}
			_go_content[_index].SetActive(true);
		}
	}
}
