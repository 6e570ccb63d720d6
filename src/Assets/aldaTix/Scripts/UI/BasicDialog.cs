/*
 * Dialog that show() brings up from the scene or from a copy of this object. It wires each button
 * to raise its matching event and then hide the panel, and can play an opening sound by Resources
 * path. show() clears all event listeners, and setClickEvent ignores calls while the panel is
 * hidden. So call setClickEvent on the dialog that show() returns, after show().
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;
using aldaTix.i;

using aldaTix.Sound;

namespace aldaTix.UI
{
	/*
	 * 音を出せるように
	 * リソースから音検索で音がない場合は出さない。
	 * リソースファイルのパスを渡す。
	 * */

	public class BasicDialog : MonoBehaviour,IDialog2
	{
		
		/// <summary>
		/// Static across all dialogs: it stays false until show() first creates a copy, and while
		/// it is false Awake hides the panel.
		/// </summary>
		private static bool _callAfter = false;


		//self
		[SerializeField]
		private GameObject _go_switch = null;
		[SerializeField]
		private UnityEvent[] _event = null;
		[SerializeField]
		private Text[] _text = null;
		[SerializeField]
		private Button[] _button = null;
		[SerializeField]
		private string _str_open_sound = string.Empty;


		// Use this for initialization
		void Awake () {
			
			gameObject.SetActive (true);
			if (!_callAfter) {
				_go_switch.SetActive (false);
			}
		}

		// Use this for initialization
		void Start () {

		}

		// Update is called once per frame
		void Update () {

		}

		public IDialog2 setContent(int index,string str)
		{
			// Out-of-range indexes are ignored, and this is returned so calls can be chained.
			if (index < 0 || index >= _text.Length) {
				return this;
			}
			_text [index].text = str;
			return this;
		}

		public IDialog2 setContentFont(int index,string strFontType)
		{
			// If the font is not found the text keeps its font; a found font needs a valid index.
			Font ft = Resources.Load<Font>(strFontType);
			if (ft == null) {
				return this;
			}
			_text [index].font = ft;
			return this;
		}

		public void setContentFontSize(int index,int iFontSize)
		{
			_text [index].fontSize = iFontSize;
		}
		


		public IDialog2 setClickEvent(int index, UnityAction func) {
			if (!_go_switch.activeSelf) {
				return this;
			}
			if (index < 0 || index >= _event.Length) {
				return this;
			}
			_event [index].AddListener (func);
			return this;
		}

		public IDialog2 show(Canvas canvas = null){
			
			
			// alread exit
			BasicDialog _tempDialog = null;
			// GameObject.Find only sees active objects, so an existing dialog whose root is
			// inactive is not reused and a new copy is made; hide() turns off only the panel, so
			// its root stays findable.
			var obj_old = GameObject.Find (this.name);
			if (obj_old != null) {
				_tempDialog = obj_old.GetComponent<BasicDialog>();
			}


			if (obj_old == null) {
				// dup instance
				_tempDialog = Object.Instantiate(this);
				_callAfter = true;
				_tempDialog.name = this.name;



				if (canvas == null) {
					// Without a canvas argument, it falls back to an active object named "Canvas";
					// if there is none, the copy stays unparented.
					canvas = GameObject.Find ("Canvas")?.GetComponent<Canvas> ();
				}
				if (canvas != null) {
					_tempDialog.transform.SetParent (canvas.transform, false);
				}
			}

			// Only pairs are wired: 3 buttons and 2 events wire the first 2 buttons.
			int max = ( _button.Length > _event.Length ? _event.Length : _button.Length);
			for (int a = 0; a < max; a++) {
				// The event is captured here, so listeners added to it later still run when the
				// button is clicked.
				UnityEvent func1 = _tempDialog._event [a];
				UnityAction func2 = () => {
					func1.Invoke();
					_tempDialog._go_switch.SetActive(false);
				};
				_tempDialog._button [a].onClick.RemoveAllListeners ();
				_tempDialog._button [a].onClick.AddListener (func2);
			}

			_tempDialog.removeClickEvent ();

			// Made the last sibling so it draws above the canvas's other children.
			_tempDialog.transform.SetAsLastSibling ();
			_tempDialog._go_switch.SetActive (true);
			_tempDialog.gameObject.SetActive (true);

			// The sound path is read from the object show() was called on, not from the returned
			// dialog.
			if (_str_open_sound != string.Empty) {
				var sound = Sound.Sound.getInstance ();
				sound.play (_str_open_sound);
			}

			return _tempDialog;
		}

		public void removeClickEvent(){
			int max = ( _button.Length > _event.Length ? _event.Length : _button.Length);
			for (int a = 0; a < max; a++) {

				_event[a].RemoveAllListeners();
			}
		}

		public void hide(){
			_go_switch.SetActive (false);
		}
	}
}
