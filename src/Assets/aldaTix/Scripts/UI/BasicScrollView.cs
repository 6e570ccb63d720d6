/*
 * Wrapper for a scroll view that adds objects under its content, counts them and destroys them.
 * Every frame it turns the ScrollRect on at a mouse press or when MFDownInput reports a swipe, and
 * off when it reports a tap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using aldaTix.i;

namespace aldaTix.UI{
	public class BasicScrollView : MonoBehaviour,aldaTix.i.ISet<GameObject>,IScrollView {
		[SerializeField]
		private GameObject _content = null;
		[SerializeField]
		private ScrollRect _scrollRect = null;

		public BasicScrollView(){}
		
		/// <summary>
		/// コンテンツのオブジェクト全部壊します
		/// </summary>
		public void clear() {
			// Destroy takes effect at the end of the frame, so getCount still counts these objects
			// until then.
			foreach (Transform tra in _content.transform) {
				Destroy (tra.gameObject);
			}
		}

		public void set(GameObject t){
			t.transform.SetParent(_content.transform,false);
		}

		public int getCount(){
			return _content.transform.childCount;
		}

		 public void Update(){
			 if (Input.GetMouseButtonDown (0)) {
				 _scrollRect.enabled = true;
			 }
			 // Runs after the mouse-press check, so a tap reported in the same frame leaves
			 // scrolling off.
			 if (input.MFDownInput.nowType == aldaTix.input.MFDownInput.InputType.Tap) {
				 _scrollRect.enabled = false;
			 }

			 if (input.MFDownInput.nowType == aldaTix.input.MFDownInput.InputType.Swipe) {
				 _scrollRect.enabled = true;
			 }

		 }
	}

}
