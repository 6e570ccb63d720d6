using UnityEngine;


namespace aldaTix.UI{
	/// <summary>
	/// Animatorの切り替えボタン。OnClickに関連付けないとダメ
	/// </summary>
	public class Button_Accordion : MonoBehaviour {
		

		[SerializeField]
		private	Animator _animator=null;

		[SerializeField]
		private AnimationClip _open=null;
		[SerializeField]
		private AnimationClip _close=null;

		private bool _closed=true;

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {

		}
		public void OnClick () {

			// State flips first, so the first click plays _open. A zero-length CrossFade switches
			// at once on layer 0 from the clip start.
			_closed = _closed ? false : true;
			if (_closed) {
				_animator.CrossFade (_close.name, 0f, 0, 0f);
			} else {
				_animator.CrossFade (_open.name, 0f, 0, 0f);
			}

		}
	}
}
