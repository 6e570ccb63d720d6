/*
 * Fades a RawImage in or out with CrossFadeAlpha and reports through isEnd when the renderer's
 * alpha reaches its goal. Awake sets the starting alpha and starts the tween. Update checks
 * whether the goal has been reached; a finished fade-in also disables the image.
 */
using UnityEngine;
using aldaTix.i;
using UnityEngine.UI;

namespace aldaTix.Scene{
	public class Fade : MonoBehaviour , IEnd {
		//-----SerializeField-----
		[SerializeField] private float _time = 0.5f;
		[SerializeField] private bool _fadeIn = true;
		//------------------------
		
		private float _goalAlpha = -1.0f;
		private RawImage _texture;
		// 終了
		private bool _isEnd = false;
		private CanvasRenderer _cRenderer;

		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		// Use this for initialization
		void Start () {
			// 一番下の子供にしておく
			transform.SetAsLastSibling();
		}
		
		void Awake(){
			_texture = GetComponent<RawImage>();
			_cRenderer = GetComponent<CanvasRenderer>();
			_goalAlpha = 0.0f;
			// CrossFadeAlpha drives the CanvasRenderer's alpha, which is multiplied with the
			// color, so the color's alpha is fixed at 1.
			_texture.color = new Color(_texture.color.r,_texture.color.g,_texture.color.b,1.0f);
			
			// フェードインするか
			if(_fadeIn){
				_goalAlpha = 0.0f;
				_cRenderer.SetAlpha(1.0f);
			}
			
			if(!_fadeIn){
				_goalAlpha = 1.0f;
				_cRenderer.SetAlpha(0.0f);
			}
			
			_texture.CrossFadeAlpha(_goalAlpha,_time,false);
		}
		
		// Update is called once per frame
		void Update () {
			// ゴールしたら
			if(_cRenderer.GetAlpha() == _goalAlpha){
				// フェードインなら消去
				if(_fadeIn){
					_texture.enabled = false;
				}
				_isEnd = true;
			}
		}
		
		/// 答えが出来たか
		public bool isEnd(){
			return _isEnd;
		}
	}
}
