/*
 * Clones _CopyTarget under this object's parent after _time seconds of scaled time. Completion is
 * then reported through isEnd, and get returns the clone.
 */
using UnityEngine;

using aldaTix.i;

// 時間経過後に挿入する
// timeの時間経過後に挿入する

namespace aldaTix.Insert{
	/// 時間経過
	/// IGENT,IEND、IGET
	public class TimeInsert : MonoBehaviour ,IGet<GameObject>, IEnd, IUpdate {
		//-----SerializeField-----
		[SerializeField] private GameObject _CopyTarget;
		//------------------------
		[SerializeField] private float _time = 3.0f;
		// 時間
		private float _nowTime;
		private bool _isEnd = false;
		// 戻す
		private GameObject _returnObject = null;
		
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			// update() adds deltaTime on each call, so calling it from elsewhere as well as from
			// here makes the timer run faster.
			update();
		}
		
		public void update(){
			if(_isEnd){return;}
			// 時間内で達した
			_nowTime += Time.deltaTime;
			// At 60 frames per second with the default 3 seconds, this fires after about 180
			// frames. _isEnd then stops any further clones.
			if(_nowTime >= _time){
				_returnObject = Instantiate(_CopyTarget);
				_returnObject.SetActive(true);
				// 親子関係を結ぶ
				_returnObject.transform.SetParent(transform.parent,false);
				_isEnd = true;
			}
		}
		
		/// 答えが出来たか
		public bool isEnd(){
			return _isEnd;
		}
		
		/// ゲームオブジェクトを返す
		public GameObject get(){
			return _returnObject;
		}
	}
}
