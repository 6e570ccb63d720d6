/*
 * Shows a tap effect at each new touch or mouse press. Awake replaces the effect prefab reference
 * with an inactive copy parented to the canvas. Update moves that single copy to the press point
 * and reactivates it, so only one effect is visible at a time. Nothing happens without a canvas or
 * while CanUpdate is false.
 */
using UnityEngine;
using aldaTix.i;

namespace aldaTix.input{
	public class TapEffect : MonoBehaviour{
		//-----SerializeField------
		[SerializeField] private GameObject _go_effect;
		private RectTransform _rect;
		[SerializeField] private Camera _camera;
		[SerializeField] private Canvas _canvas;
		private bool _canUpdate = true;
		//-------------------------

		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------

		public bool CanUpdate{
			set{_canUpdate = value;}
			get{return _canUpdate;}
		}

		void Awake() {
			// canvas追加がない時はreturn
			if(_canvas == null){return;}
			// go_effect生成
			GameObject copy = GameObject.Instantiate(_go_effect);
			copy.transform.SetParent(_canvas.transform,false);
			copy.SetActive(false);
			_go_effect = copy;
		}
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			
			if(_canvas == null){return;}
			if(!_canUpdate){return;}
			Vector3 input;
			
			// タッチして
			if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began){
				input = Input.GetTouch(0).position;
			}else if(Input.GetMouseButtonDown(0)){
				input = Input.mousePosition;
			}else{
				return;
			}
			
			// エフェクトをいったん殺しておく
			_rect = _go_effect.GetComponent<RectTransform>();
			_go_effect.transform.SetAsLastSibling();
			_go_effect.SetActive(false);
			// Deactivating and then activating runs the copy's OnDisable and OnEnable again, even
			// while it is still showing.
			_go_effect.SetActive(true);

			if(_canvas == null){
				_rect.position = _camera.ScreenToWorldPoint(input);
				// ついでにtransfromのpositionも0に
				_rect.anchoredPosition3D = new Vector3(_rect.anchoredPosition.x,_rect.anchoredPosition.y,0);
			}else{
				input.z = 10;
				// 座標を取る

				RectTransform canvas = _canvas.GetComponent<RectTransform>();
				// The screen point goes to world space 10 units in front of the camera, then to
				// viewport coordinates from 0 to 1, then to canvas units centred on the middle. On
				// a 1280x720 canvas, a viewport point of (0.75, 0.5) becomes (320, 0).
				Vector2 viewportPosition = _camera.WorldToViewportPoint(_camera.ScreenToWorldPoint(input));
				Vector2 pos = new Vector2(
					viewportPosition.x * canvas.sizeDelta.x - (canvas.sizeDelta.x * 0.5f),
					viewportPosition.y * canvas.sizeDelta.y - (canvas.sizeDelta.y * 0.5f)
				);

				// キャンバスはレクトトランスフォームを使う
				_rect.anchoredPosition = pos;
			}
		}
	}
}
