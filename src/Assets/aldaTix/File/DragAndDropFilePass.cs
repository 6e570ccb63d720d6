/*
 * Holds a file path and converts it into the form that Resources.Load expects.
 */
using UnityEngine;

namespace aldaTix.File{
	public class DragAndDropFilePass : MonoBehaviour {
		//-----SerializeField------
		public string filePass;
		//-------------------------
		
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
		
		/// filepassをResouces:から取得
		public string getResources(){
			// Drops everything up to and including the last "Resources/", and everything from the
			// first dot onward, so "Assets/Resources/Sprites/icon.png" becomes "Sprites/icon".
			int index = filePass.LastIndexOf("Resources");
			string sub = filePass.Substring(index+("Resources/".Length));
			index = sub.IndexOf(".");
			return sub.Substring(0,index);
		}
	}
}
