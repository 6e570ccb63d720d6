/*
 * Handles the Escape key, which Android reports for its Back button. Objects pushed with setData
 * are closed newest first, one per press. When no live ones remain, a quit confirmation dialog
 * appears, and its first button quits the application. A static flag blocks further presses for
 * half a second after each one, across every instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using aldaTix.i;
using UnityEngine.EventSystems;


namespace aldaTix.Scene{
	public class PhysicalKey : MonoBehaviour {
		//-----SerializeField-----
		[SerializeField] private GameObject _go_iDialog;
		[SerializeField] private Canvas _canvas;
		//------------------------
		private static bool _canUpdate = true;
		
		/// アプリを終了する
		public class Exit : IUpdate {
			public void update(){
				Application.Quit();
			}
		}
		private GameObject _iDialog;

		private Stack<GameObject> _stack = new Stack<GameObject>();
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
			if(Input.touchCount >= 2){
				return;
			}
			if(!_canUpdate){
				return;
			}
			if(_canvas == null){
				return;
			}
			
			if(Input.GetKeyUp(KeyCode.Escape) && _iDialog == null){
				// 戻れ無い場所で戻ろうとした
				StartCoroutine(setDialog());
			}
		}
		
		private IEnumerator setDialog(){
			_canUpdate = false;
			while(_stack.Count >= 1){
				GameObject go = _stack.Pop();
				// Entries that were already destroyed elsewhere are skipped without using up the
				// press.
				if(go == null){
					continue;
				}
				Destroy(go);
				yield return new WaitForSeconds(0.5f);
				_canUpdate = true;
				yield break;
			}
			IDialog2 iDialog = _go_iDialog.GetComponent<IDialog2>().show(_canvas);
			iDialog.setClickEvent(0,()=>{
				Application.Quit();
			});
			iDialog.setContent(0,"確認");
			iDialog.setContent(1,"ゲームを終了しますか？");
			yield return new WaitForSeconds(0.5f);
			_canUpdate = true;
		}
		
		public void setData(GameObject go){
			_stack.Push(go);
		}
	}
}
