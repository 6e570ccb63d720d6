/*
 * Flips the toggle when a press that began on this object is released within 40 pixels of where it
 * began, so drags leave it unchanged. OnValuedChanged clears the pending press and raises the
 * configured event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using aldaTix.input;

namespace aldaTix.UI
{
	public class DragToggle : MonoBehaviour ,IPointerDownHandler
	{
		[SerializeField]
		private Toggle _toggle=null;
		[SerializeField]
		private UnityEvent _event=null;


		private bool _downed = false;
		private Vector2 _pointerMousePos;

		private void Start ()
		{
		
		}
		
		private void Update ()
		{
			if (!_downed) {
				return ;
			}

			if (!Input.GetMouseButtonUp (0)) {
				return;
			}

			if (40 >= Vector2.Distance (_pointerMousePos, Input.mousePosition)) {
				// Changing isOn makes the Toggle raise its own value-changed event.
				_toggle.isOn = _toggle.isOn ? false : true;
			}


			_downed = false;
		}



		public void OnPointerDown (PointerEventData eventData)
		{

			_pointerMousePos = eventData.position;

			_downed = true;
		}

		/// <summary>
		/// Clearing _downed means the release that follows a direct value change does not flip the
		/// toggle a second time.
		/// </summary>
		public void OnValuedChanged () {
			_downed = false;
			_event.Invoke ();
		}
	}

}
