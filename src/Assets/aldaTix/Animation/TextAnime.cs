/*
 * Types strings into UI Text elements one character at a time. The arrays are parallel by index,
 * so _content, _oneCharTime and _tate_mode need at least as many entries as _text. TextAnime_start
 * marks an index as running. Update then keeps one charUpdate coroutine alive for each running
 * index, and each coroutine reveals one more character after its delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace aldaTix.Animation{
	public class TextAnime : MonoBehaviour {
		//-----SerializeField-----
		[SerializeField] private Text[] _text;
		
		[SerializeField] private string[] _content;
		[SerializeField] private float[] _oneCharTime;
		
		[SerializeField] private bool[] _tate_mode;
		//------------------------
		
		private bool[] _canUpdate;
		private bool[] _canStart;
		private int[] _nowLength;
		
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		//----------------------------------------------------
		
		// Use this for initialization
		void Start () {
			// The arrays are allocated here, so TextAnime_start can only be used after Start has
			// run.
			_canStart = new bool[_text.Length];
			_canUpdate = new bool[_text.Length];
			_nowLength = new int[_text.Length];
			for(int i=0;i<_text.Length;i++){
				_canStart[i] = false;
				_canUpdate[i] = true;
			}
			foreach(Text t in _text){
				t.text = string.Empty;
			}
		}
		
		// Update is called once per frame
		void Update () {
			for(int i=0;i<_text.Length;i++){
				if(!_canStart[i]){
					continue;
				}
				if(_canUpdate[i]){
					StartCoroutine(charUpdate(i));
				}
			}
		}
		
		/// charUpdate
		private IEnumerator charUpdate(int index){
			// Cleared before waiting, so Update does not start a second coroutine for this index
			// in the meantime.
			_canUpdate[index] = false;
			yield return new WaitForSeconds(_oneCharTime[index]);
			
			_nowLength[index]++;
			
			// Clamped, so once the whole string is showing, the coroutine keeps rewriting the same
			// text after every delay.
			if(_nowLength[index] >= _content[index].Length){
				_nowLength[index] = _content[index].Length;
			}
			
			if(!_tate_mode[index]){
				_text[index].text = _content[index].Substring(0,_nowLength[index]);
			}else{
				// Vertical mode puts a newline after every character, so "ABC" shows as A, B and C
				// on three lines, with a trailing newline.
				_text[index].text = string.Empty;
				string s = _content[index].Substring(0,_nowLength[index]);
				foreach(char c in s){
					_text[index].text += c+"\n";
				}
			}
			
			_canUpdate[index] = true;
		}
		
		/// 開始
		public void TextAnime_start(int index){
			if(index >= _canStart.Length){
				Debug.LogError("index error "+index);
				return;
			}
			_canStart[index] = true;
		}
	}
}
