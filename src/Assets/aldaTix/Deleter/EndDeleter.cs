/*
 * Once update() arms it, waits for the IEnd component on _IEnd to report completion, then destroys
 * _target and disarms; update() can arm it again.
 */
using UnityEngine;

using aldaTix.i;

namespace aldaTix.Deleter{
	public class EndDeleter : MonoBehaviour , IUpdate {
		//-----SerializeField-----
		[SerializeField] private GameObject _IEnd;
		[SerializeField] private GameObject _target;
		//------------------------
		
		private bool _startUpdate = false;
		
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			if(!_startUpdate){
				return;
			}
		
			// The IEnd component is looked up on every frame, so _IEnd must carry one for as long
			// as the component is armed.
			if(!_IEnd.GetComponent<IEnd>().isEnd()){
				return;
			}
			Destroy(_target);
			_startUpdate = false;
		}
		
		public void update(){
			_startUpdate = true;
		}
	}
}
