/*
 * "@br" command: shows the click icon and waits for a click, then clears the main text and hides
 * the icon. The scene instance copies its serialized references into each component it creates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace elteRo.AdvSystem {
	public class CommandBr : MonoBehaviour, ICommand, ICommandMaker {

		[SerializeField] Text _text_main;
		[SerializeField] ClickChecker _clickChecker;
		[SerializeField] GameObject _clickICon;

		private bool _called = false;
		private bool _isEnd = false;
		private bool _canUpdate = true;

		void Start () {}

		void Update () {
			// Clicks are watched only after the coroutine starts, so a click earlier in the
			// frame's order is not counted.
			if (!_called) {
				return;
			}
			if (_clickChecker.IsClick) {
				_canUpdate = false;
			}
		}

		void ICommand.doCommand() {
			StartCoroutine (updateYield());
		}

		bool ICommand.isEnd () {
			return _isEnd;
		}

		bool ICommandMaker.isCommand(string str) {
			int index = str.IndexOf ("@br");
			if (index != 0) {
				return false;
			}
			return true;
		}

		ICommand ICommandMaker.getCommand (string str, GameObject go) {

			CommandBr me = go.AddComponent<CommandBr>();

			me._text_main = this._text_main;
			me._clickChecker = this._clickChecker;
			me._clickICon = this._clickICon;

			return me;
		}

		private IEnumerator updateYield() {
			_called = true;

			_clickICon.SetActive (true);
			while (_canUpdate) {
				yield return null;
			}

			_text_main.text = string.Empty;
			_clickICon.SetActive (false);
			_isEnd = true;
		}

		public void DestroyCommand() {
			Destroy (this);
		}
	}
}
