/*
 * Classifies each mouse release as Tap, Swipe or Flick with a four-way direction and publishes the
 * result in static fields, which SwipeAnimation reads. Each press records a start point and begins
 * sampling the pointer while the button is held. On release, the distance from the start decides
 * between Tap and Swipe, and the speed over the sample window decides Flick, which overrides both.
 * nowType resets to Non on the next enabled LateUpdate.
 */
using UnityEngine;

using aldaTix.Animation;
using System.Collections.Generic;
using aldaTix.i;

namespace aldaTix.input{
	public class MFInput : MonoBehaviour {
		//-----SerializeField------
		[SerializeField] private float _check_distance = 4000.0f; // 判定
		private float _check_time = 0.1f; // 判定される時間(秒)
		//-------------------------
		
		/// 入力判定の列挙
		public enum InputType{ Non, Tap, Swipe, Flick};
		/// 方向判定の列挙
		public enum DirectionType{ Non,Up,Down,Left,Right,};
		/// 現在の判定　MFInput.InputType
		[HideInInspector] public static InputType nowType;
		/// 現在の方向
		[HideInInspector] public static DirectionType nowDirection;
		
		private bool _check_flick;
		private float _old_time;
		
		/// 入力開始場所
		private Vector2 beginPos;
		[HideInInspector] private bool _canUpdate = true;
		
		private List<Vector2> _old_position = new List<Vector2>();
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------

		// Use this for initialization
		void Start () {
			_check_distance = Screen.width*_check_distance/1280.0f;
			_old_position.Add(Input.mousePosition);
			nowType = InputType.Non;
		}
		
		// Update is called once per frame
		void LateUpdate () {
			// While disabled, the start point follows the pointer and nowType keeps its last
			// value.
			if(!_canUpdate){
				beginPos = Input.mousePosition;
				return;
			}
			
			// CheckInput
			nowType = InputType.Non;
			
			if(Input.GetMouseButtonUp(0)){
				nowType = InputType.Tap;
				
				// 出力判定は　Tap < Swipe < Flick で
				// for Swipe
				if(70.0f <= Vector2.Distance(Input.mousePosition, beginPos)) nowType = InputType.Swipe;
				// for Flick
				if(_check_distance <= Vector2.Distance(Input.mousePosition, _old_position[0])/_check_time) nowType = InputType.Flick;
				
				_check_flick = false;
				
				// 方向を検出
				float rad;
				// 左右上下の4方向に切り換える
				// atan2(p_y, p_x) * 180 / PI;
				if(nowType == InputType.Flick){
					rad = Mathf.Atan2(Input.mousePosition.y-_old_position[0].y,Input.mousePosition.x-_old_position[0].x) * 180 / Mathf.PI;
				}else{
					// タップおよびスワイプならば
					rad = Mathf.Atan2(Input.mousePosition.y-beginPos.y,Input.mousePosition.x-beginPos.x) * 180 / Mathf.PI;
				}
				// 360度表示
				if(rad < 0) rad = rad+360;
				
				// 右
				if( (rad>=0 && rad<=45) || ( rad<=360 && rad>=315) ){
					nowDirection = DirectionType.Right;
				}
				// 上
				if(rad>=46 && rad<=135){
					nowDirection = DirectionType.Up;
				}
				// 左
				if(rad>=136 && rad<=225){
					nowDirection = DirectionType.Left;
				}
				// 下
				if(rad>=226 && rad<=314){
					nowDirection = DirectionType.Down;
				}
			}else if(_check_flick){
				// フリックの走査 差分を計算
				_old_position.Add(Input.mousePosition);
				// _old_time is set only on a press, so once 0.1 s has passed, each frame adds one
				// sample and drops one, keeping the window at the length it had at that moment.
				if(Time.time - _old_time >= _check_time || _old_position.Count > 100){
					_old_position.RemoveAt(0);
				}
			}
			
			if(Input.GetMouseButtonDown(0)){
				beginPos = Input.mousePosition;
				_check_flick = true;
				_old_position.Clear();
				_old_time = Time.time;
				_old_position.Add(beginPos);
			}
		}
		
		public void updateOff(){
			_canUpdate = false;
		}
		
		public void updateOn(){
			_canUpdate = true;
		}
	}
}
