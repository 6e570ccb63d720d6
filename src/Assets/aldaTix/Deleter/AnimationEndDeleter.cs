/*
 * Destroys a target GameObject once an IAnimationEvent reports its end. The event comes from the
 * inspector object in Awake or from set. update() restarts and plays the event, then arms Update
 * to poll isEnd. Update destroys the target once and then disarms.
 */
using UnityEngine;

using aldaTix.i;

namespace aldaTix.Deleter{
	public class AnimationEndDeleter : MonoBehaviour , ISet<GameObject>, ISet<IAnimationEvent>, IUpdate {
		//-----SerializeField-----
		[SerializeField] private GameObject _IAnimationEvent;
		[SerializeField] private GameObject _target;
		//------------------------
		
		private bool _startUpdate = false;
		private IAnimationEvent _iAni;
		
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		void Awake(){
			if(_IAnimationEvent != null){
				_iAni = _IAnimationEvent.GetComponent<IAnimationEvent>();
			}
		}
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			if(!_startUpdate){return;}
			if(!_iAni.isEnd()){return;}
			
			// Destroy
			Destroy(_target);
			_startUpdate = false;
		}
		
		public void update(){
			// _iAni must already be assigned, either through the inspector object or through set,
			// before this runs.
			_iAni.reStart();
			_iAni.playInspector();
			_startUpdate = true;
		}
		
		/// 消去するGameObjectを設定
		public void set(GameObject t){
			_target = t;
		}
		/// アニメーションイベントを設定
		public void set(IAnimationEvent t){
			_iAni = t;
		}
	}
}
