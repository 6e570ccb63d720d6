/*
 * Handles pointer input on one hand card. A press selects the card, holding past _longPressTime
 * shows its event info, and a fast vertical flick on release is reported as up or down. In
 * event-select mode the click happens on release, and only if the pointer is still over the card.
 * In NoSelect_SolidColor mode the card skips long press and flick handling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Shephy;

namespace Zalletix.Game
{
	public class HandCardController : MonoBehaviour, IPointerDownHandler,IEventSystemHandler, IPointerUpHandler ,IPointerEnterHandler, IPointerExitHandler
	{
		[SerializeField]
		GameObject _go_iDialogEventCard;

		[SerializeField]
		SelectCard _sp_selectcard;


		[SerializeField]
		float _longPressTime = 1f;

		bool _longPress = false;
		bool _check_flick = false;

		float _check_distance = 500f;

		float _check_time = 0.1f;

		List<Vector2> _old_position = new List<Vector2>();
		float _old_time = 0;

		float nextTime;
		int _pointerID = 0;


		public enum DirectionType
		{
			Non,
			Up,
			Down,
			Left,
			Right
		}
		DirectionType nowDirection = DirectionType.Non;

		//フリック判定用
		bool _pressed = false;
		bool _intiEvCard = false;
		bool _cardIn;

		bool _canJPN = true;



		void Awake()
		{


			// Scales the flick speed threshold to the screen width against 1280, so 500 becomes
			// 750 on a 1920-wide screen.
			_check_distance = (Screen.width * _check_distance) / 1280; 

			_pressed = false;
			_longPress = false;
			_pointerID = 0;
		}

		void Update()
		{
			if (_sp_selectcard._mode == SelectCard.Mode.NoSelect_SolidColor)
			{
				return;
			}

			if (_pressed == true && _longPress == false)
			{

				if (nextTime < Time.realtimeSinceStartup)
				{
					_longPress = true;
					// Fires once per press, because _longPress stays true until the next press
					// resets it.
					_sp_selectcard._makeISelector.eventCardInfoDisp(_sp_selectcard._index);
				}
			}

			if (_check_flick == true)
			{
				_old_position.Add(Input.mousePosition);

				// Once _check_time has passed since the press, or the trail exceeds 100 points,
				// the oldest point is dropped each frame. This keeps _old_position[0] a short way
				// behind the pointer.
				if (Time.time - _old_time >= _check_time || _old_position.Count > 100)
				{
					_old_position.RemoveAt(0);
				}
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (_pressed == false)
			{

				if (!_sp_selectcard._makeISelector.selectEventMode())
				{
					_sp_selectcard.OnClick();
					_intiEvCard = true;					
				}

				if(ManagerHandCard.getCard(_sp_selectcard._index) != null){
					_pressed = true;
				}
				

				_pointerID = eventData.pointerId;
				if (_sp_selectcard._mode == SelectCard.Mode.NoSelect_SolidColor)
				{
					return;
				}

				nextTime = Time.realtimeSinceStartup + _longPressTime;
				_longPress = false;

				_check_flick = true;
				_old_position.Clear();
				_old_time = Time.time;

				_old_position.Add(eventData.position);


			}

		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (_pointerID == eventData.pointerId)
			{

				_pressed = false;

				if (_sp_selectcard._mode == SelectCard.Mode.NoSelect_SolidColor)
				{
					_sp_selectcard.OnClick();

					return;
				}

				//フリック判定
				_check_flick = false;

				// Distance from the oldest trail point divided by _check_time gives a speed. For
				// example, 100 pixels gives 1000, which passes a 750 threshold.
				if (_check_distance <= Vector2.Distance(eventData.position, _old_position[0]) / _check_time)
				{

					float angle = Mathf.Atan2(eventData.position.y - _old_position[0].y, eventData.position.x - _old_position[0].x) * Mathf.Rad2Deg;
					if (angle < 0)
						angle += 360;

					// Only angles within 25 degrees of straight up or straight down count as a
					// flick, and true means up.
					if ((angle >= 65 && angle <= 115) || (angle >= 245 && angle <= 295))
					{
						_sp_selectcard._makeISelector.selectedFlickHandCard(_sp_selectcard._index, ((angle >= 65 && angle <= 115) ? true : false));
					}

				}

				if (_sp_selectcard._makeISelector.selectEventMode())
				{
					// _intiEvCard is set when the press already clicked, so the release does not
					// click a second time.
					if (!_intiEvCard && _cardIn == true)
					{
						_sp_selectcard.OnClick();
					}

					_intiEvCard = false;

				}
			}
		}
		public void OnPointerEnter(PointerEventData eventData)
		{
			_cardIn = true;

		}
		public void OnPointerExit(PointerEventData eventData)
		{
			_cardIn = false;

		}

	}
}
