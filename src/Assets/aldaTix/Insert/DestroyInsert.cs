/*
 * Creates one active clone of _CopyTarget under _CopyDest when update() is called, keeping the
 * clone's local transform. isEnd and get report that clone.
 */
using UnityEngine;

using aldaTix.i;

namespace aldaTix.Insert{
	/// 登録直後に挿入する
	/// IGET、IEND
	public class DestroyInsert : MonoBehaviour ,IGet<GameObject>, IEnd, IUpdate {
		//-----SerializeField-----
		[SerializeField] private GameObject _CopyTarget;
		[SerializeField] private GameObject _CopyDest;
		//------------------------
		private GameObject _returnObject;
		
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
		
		public void update(){
			// Repeat calls do nothing while the clone exists. Once it is destroyed, Unity's null
			// check passes and the next call creates a new clone.
			if(_returnObject != null){return;}
			// コピー
			_returnObject = Instantiate(_CopyTarget);
			_returnObject.SetActive(true);
			// 親子関係を結ぶ
			_returnObject.transform.SetParent(_CopyDest.transform,false);
		}
		
		/// 答えが出来たか
		public bool isEnd(){
			if(_returnObject == null){return false;}
			return true;
		}
		
		/// ゲームオブジェクトを返す
		public GameObject get(){
			return _returnObject;
		}
	}
}
