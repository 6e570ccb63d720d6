/*
 * Loads _sceneName once a watched IEnd reports completion. The IEnd is taken from _iEndGO when
 * update() runs, or from the object passed to set; until one is assigned, Update does nothing.
 * After requesting the load, it forces a garbage collection and unloads unused assets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using aldaTix.i;

namespace aldaTix.Scene{
	public class ChangeScene :MonoBehaviour, ISet<GameObject> ,ISet<string> ,IUpdate {
		//-----SerializeField-----
		// IEnd
		[SerializeField] private GameObject _iEndGO;
		private IEnd _iEnd;
		
		[SerializeField] private string _sceneName = string.Empty;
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
			if(_iEnd == null){return;}
			if(!_iEnd.isEnd()){return;}

			SceneManager.LoadScene(_sceneName);
			System.GC.Collect();
			Resources.UnloadUnusedAssets ();
		}
		
		public void update(){
			_iEnd = _iEndGO.GetComponent<IEnd>();
		}
		
		public void set(GameObject t){
			// A null object is ignored, and the previous watch target is kept.
			if(t == null){return;}
			_iEndGO = t;
			_iEnd = _iEndGO.GetComponent<IEnd>();
		}
		
		public void set(string t){
			_sceneName = t;
		}
	}

}
