/*
 * Pins a RectTransform to the world rotation it had when Awake ran, so any rotation inherited from
 * parents or set elsewhere is undone every frame.
 */
using UnityEngine;

namespace aldaTix.Animation{
	public class NotRotation : MonoBehaviour {
		//-----SerializeField-----
		[SerializeField] private RectTransform _rect;
		//------------------------

		private Vector3 _vec3;

		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		void Awake(){
			_vec3 = _rect.eulerAngles;
		}

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			// World angles, not local ones, so a rotating parent is cancelled as well.
			_rect.eulerAngles = _vec3;
		}
	}
}
