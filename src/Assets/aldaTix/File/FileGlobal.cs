using UnityEngine;

using aldaTix.i;

namespace aldaTix.File{
	public class FileGlobal : MonoBehaviour {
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
		
		/// ROOTのパスを取得
		public static string getRootPass(){
			// CheckTexture builds its paths on this per-platform writable data folder.
			return Application.persistentDataPath;
		}
	}
}
