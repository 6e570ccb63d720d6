/*
 * Classifies mouse input in each LateUpdate as Tap or Swipe with a four-way direction, and
 * publishes the result in static fields that are separate from MFInput's. A swipe is reported on
 * every frame in which the button is held or released at least 50 pixels from where it went down.
 * A release closer than that is a tap. nowType resets to Non on every frame.
 */
using UnityEngine;

namespace aldaTix.input{
	public class MFDownInput : MonoBehaviour {
		//-----SerializeField------
		//-------------------------
		
		/// 入力判定の列挙
		public enum InputType{ Non, Tap, Swipe,};
		/// 方向判定の列挙
		public enum DirectionType{ Non,Up,Down,Left,Right,};
		/// 現在の判定　MFInput.InputType
		[HideInInspector] public static InputType nowType;
		/// 現在の方向
		[HideInInspector] public static DirectionType nowDirection;

		/// 入力開始場所
		private Vector2 beginPos;
		[HideInInspector] private bool _canUpdate = true;
		
		/// swipeと認識する距離
		private float _swipeLength = 50.0f;
		
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------

		// Use this for initialization
		void Start () {
			nowType = InputType.Non;
		}
		
		// Update is called once per frame
		void LateUpdate () {
			if(!_canUpdate){
				beginPos = Input.mousePosition;
				return;
			}
			
			// CheckInput
			nowType = InputType.Non;
			
			if((Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) && _swipeLength <= Vector2.Distance(Input.mousePosition, beginPos)) nowType = InputType.Swipe;
			
			// 方向を分からせる
			if(nowType == InputType.Swipe){
				// 左右上下の4方向に切り換える
				// atan2(p_y, p_x) * 180 / PI;
				float rad = Mathf.Atan2(Input.mousePosition.y-beginPos.y,Input.mousePosition.x-beginPos.x) * 180 / Mathf.PI;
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
			}
			if(Input.GetMouseButtonUp(0) && _swipeLength > Vector2.Distance(Input.mousePosition, beginPos) ){
				nowType = InputType.Tap;
			}
			// The start point is updated after the checks, so a new press is measured from the
			// next frame on.
			if(Input.GetMouseButtonDown(0)){
				beginPos = Input.mousePosition;
			}
		}
	}
}
