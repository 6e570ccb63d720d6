/*
 * "@click" command: shows the click icon and ends on the next click without touching the text. New
 * components copy the factory's references, and Update watches ClickChecker only once doCommand
 * has started the wait.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace elteRo.AdvSystem {
	public class CommandClick : MonoBehaviour, ICommand, ICommandMaker {

		[SerializeField] ClickChecker _clickChecker;
		[SerializeField] GameObject _clickICon;

		private bool _called = false;
		private bool _isEnd = false;
		private bool _canUpdate = true;

		void Start () {}

		void Update () {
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
			int index = str.IndexOf ("@click");
			if (index != 0) {
				return false;
			}
			return true;
		}

		ICommand ICommandMaker.getCommand (string str, GameObject go) {

			CommandClick me = go.AddComponent<CommandClick>();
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

			_clickICon.SetActive (false);
			_isEnd = true;
		}

		public void DestroyCommand() {
			Destroy (this);
		}
	}
}
