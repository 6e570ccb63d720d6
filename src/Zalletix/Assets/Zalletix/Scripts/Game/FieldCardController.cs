/*
 * Lets the player drag a card on the field onto another field slot to swap the two sheep cards. A
 * press on an occupied slot starts a timer in OnPointerDown, and once the hold passes
 * _longPressTime, Update shows a floating copy of the card that follows the pointer. Every
 * instance shares its state through the MakeISelector fields moveSheepOn (the slot being dragged)
 * and moveSheepSelect (the slot under the pointer), where -1 means none. OnPointerEnter and
 * OnPointerExit on the other slots set or clear the target, and OnPointerUp performs the swap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using Zalletix.Data;

namespace Zalletix.Game {
	public class FieldCardController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {
		[SerializeField] private Canvas _canvas;
		[SerializeField] private Camera _camera;
		[SerializeField] private SelectCard _sp_selectcard;
		[SerializeField] private GameObject _go_FieldSheepMove;
		[SerializeField] private GameObject _go_moveSelected;

		// とったぞマジックカードの時の選択自アニメ
		[SerializeField] private GameObject _go_theOne;
		
		/// <summary>
		/// Hold duration in real seconds before a press turns into a drag.
		/// </summary>
		[SerializeField] private float _longPressTime = 0.3f;
		
		private bool _longPress;
		private float nextTime;
		private int _pointerID;
		private bool _pressed;
		private bool _cardIn;

		private Shephy.Std.GameMode _gameMode;
		
		void Awake() {
			Dictionary<string, object> dic_betweenScenes = BetweenScenes.getDic();
			// The mode is stored boxed as a long, so it must be unboxed as long before being
			// narrowed to int and the enum.
			_gameMode = (Shephy.Std.GameMode)(int)(long)dic_betweenScenes[BetweenScenes.GAME_MODE];
			
			_pressed = false;
			_longPress = false;
			_cardIn = false;
			_pointerID = 0;
		}
		
		void Update() {
			// とったぞマジックカードの時の選択自アニメ
			// ※ボクシンググローブの場合のみアニメを表示する。
			if(_gameMode == Shephy.Std.GameMode.THE_ONE) {
				Shephy.CardSheep cs = Shephy.ManagerField.getFieldCard(_sp_selectcard._index);
				bool bOn = false;
				if(cs != null){
					if(cs.group == Shephy.Std.GROUP.YUSHA && cs.designNo == 1) {
						bOn = true;
					}
				}
				_go_theOne.SetActive(bOn);
			}

			// Drags are handled only while no card selection is active and no tutorial navigation
			// step is running; the THE_ONE highlight above is still refreshed in either case.
			if(_sp_selectcard._mode != SelectCard.Mode.NoSelect_NoMark || GameController._navigationCount != 0){
				return;
			}
				
			if (_pressed){
				if (!_longPress){
					// Time.realtimeSinceStartup ignores Time.timeScale, so the hold is measured in
					// wall-clock time even when the game is paused or slowed.
					if (nextTime < Time.realtimeSinceStartup){
						_longPress = true;
						
						// Publishing this slot as the drag source is what allows the other slots'
						// OnPointerEnter to accept them as drop targets.
						_sp_selectcard._makeISelector.moveSheepOn = _sp_selectcard._index;

						// 半透明に
						_sp_selectcard._image_card.color = new Color(1f, 1f, 1f, 0.7f);
						
						MoveSheepCard();
						_go_FieldSheepMove.transform.FindChild("Image_card").GetComponent<Image>().sprite = _sp_selectcard._image_card.sprite;
						_go_FieldSheepMove.SetActive(true);
					}
				}else{
					MoveSheepCard();
				}
			}
		}
		
		void MoveSheepCard(){
			Vector3 viewPos = Input.mousePosition;
			// Sets the depth in front of the camera for ScreenToWorldPoint, which a perspective
			// camera needs to give a usable world point.
			viewPos.z = 10;
			RectTransform rt = _canvas.GetComponent<RectTransform>();
			
			Vector2 viewportPoint = _camera.WorldToViewportPoint(_camera.ScreenToWorldPoint(viewPos));
			// Maps viewport 0..1 onto the canvas size with the origin at the canvas centre. For
			// example, on a 1080x1920 canvas the viewport point (0.5, 0.25) becomes (0, -480).
			Vector2 screenPosition = new Vector2(viewportPoint.x * rt.sizeDelta.x - rt.sizeDelta.x * 0.5f,
			                                     viewportPoint.y * rt.sizeDelta.y - rt.sizeDelta.y * 0.5f);
			
			_go_FieldSheepMove.GetComponent<RectTransform>().anchoredPosition = screenPosition;
		}
		
		public void OnPointerDown(PointerEventData eventData){

			if(_sp_selectcard._mode != SelectCard.Mode.NoSelect_NoMark){
				return;
			}

			// A press on an empty slot still records the pointer and deadline, but because
			// _pressed stays false, Update never starts a drag from it.
			if(!_pressed){
				// 移動できるカードは場のカードのみ
				if(Shephy.ManagerField.getFieldCard(_sp_selectcard._index) != null){
					_pressed = true;	
				}
				
				_pointerID = eventData.pointerId;
				nextTime = Time.realtimeSinceStartup + _longPressTime;
				_longPress = false;
			}
		}
		
		public void OnPointerUp(PointerEventData eventData){
			if(_sp_selectcard._mode != SelectCard.Mode.NoSelect_NoMark){
				return;
			}

			// Only the pointer that started the press can end it, so a second finger lifting does
			// not drop the card.
			if (_pointerID == eventData.pointerId){
				_pressed = false;
				if (_longPress){
					_longPress = false;
					
					_go_FieldSheepMove.SetActive(false);
					// 半透明を元に戻す。
					_sp_selectcard._image_card.color = new Color(1f, 1f, 1f, 1f);

					int mvSelect = _sp_selectcard._makeISelector.moveSheepSelect;
					// -1 means the pointer was not over another occupied slot when released, so
					// the drag ends with no swap.
					if (mvSelect != -1){
						Shephy.ManagerField.changeSheepCard(_sp_selectcard._index, mvSelect);
						_sp_selectcard._makeISelector.moveSheepChangeImage(_sp_selectcard._index, mvSelect);
						_sp_selectcard._makeISelector.moveSheepSelect = -1;
					}
					
					// Clearing the source ends the drag for the other slots, so their enter and
					// exit handlers stop reacting.
					_sp_selectcard._makeISelector.moveSheepOn = -1;
				}
			}
		}
		
		public void OnPointerEnter(PointerEventData eventData){
			int mvOn = _sp_selectcard._makeISelector.moveSheepOn;
			if(Shephy.ManagerField.getFieldCard(_sp_selectcard._index) != null){
				// Reacts only while a different slot is being dragged, so a slot never becomes its
				// own target.
				if (mvOn != -1 && mvOn != _sp_selectcard._index){
					_go_moveSelected.SetActive(true);
					
					_sp_selectcard._makeISelector.moveSheepSelect = _sp_selectcard._index;
					_cardIn = true;
				}
			}
		}
		
		public void OnPointerExit(PointerEventData eventData){
			int mvOn = _sp_selectcard._makeISelector.moveSheepOn;

			if(Shephy.ManagerField.getFieldCard(_sp_selectcard._index) != null){
				if (mvOn != -1 && mvOn != _sp_selectcard._index){
					_go_moveSelected.SetActive(false);
					_sp_selectcard._makeISelector.moveSheepSelect = -1;
					_cardIn = false;
				}
			}
		}

		// ドラッグ中かどうか確認
		public bool IsFieldCardDrug(){
			// Becomes true as soon as an occupied slot is pressed, even before the long-press
			// threshold has passed.
			return _pressed;
		}

		/// <summary>
		/// Resets the press state and hides the floating copy. It does not restore the card's
		/// transparency or the shared moveSheepOn and moveSheepSelect values.
		/// </summary>
		public void ClearFieldCardState(){
			_pressed = false;
			_longPress = false;
			_cardIn = false;
			_pointerID = 0;
			_go_FieldSheepMove.SetActive(false);
		}
	}
}
