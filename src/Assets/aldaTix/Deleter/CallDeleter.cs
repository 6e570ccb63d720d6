/*
 * Destroys one inspector-assigned GameObject whenever OnClick is called.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace aldaTix.Deleter{
	public class CallDeleter : MonoBehaviour {
		//-----SerializeField-----
		[SerializeField] private GameObject _target;
		//------------------------
		
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
		/// ボタン用のイベント
		public void OnClick(){
			// Unity's Destroy takes effect after the current Update loop, so the target can still
			// be used for the rest of this frame.
			Destroy(_target);
		}
	}
}
