/*
 * Scenario command for BGM: a line beginning "@sound stop=ok type=bgm" stops the music, and
 * "@sound name=X type=bgm" plays resource X. The scene instance works as a factory that adds a
 * fresh component for each line, and doCommand finishes immediately.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace elteRo.AdvSystem {
	public class CommandBGM : MonoBehaviour, ICommand, ICommandMaker {//@sound name=bgmName type=bgm

		private bool _isEnd = false;

		private bool _isStop = false;
		private string _bgmName = string.Empty;

		void Start () {}

		void Update () {}

		void ICommand.doCommand() {

			ADVSound sound = ADVSound.getInstance ();

			if (_isStop) {
				sound.Stop (ADVSound.Type.BGM);
			}

			if (!_isStop) {
				sound.play (_bgmName, ADVSound.Type.BGM, 0, false);
			}

			_isEnd = true;
		}

		bool ICommand.isEnd () {
			return _isEnd;
		}

		void ICommand.DestroyCommand () {
			Destroy (this);
		}

		bool ICommandMaker.isCommand(string str) {
			Regex r = new Regex("@sound name=.+ type=bgm");
			Match m = r.Match(str);

			if (str.IndexOf ("@sound stop=ok type=bgm") == 0 || m.Success) {
				return true;
			}
			return false;
		}

		ICommand ICommandMaker.getCommand (string str, GameObject go) {

			CommandBGM me = go.AddComponent<CommandBGM>();

			// The greedy group captures everything up to the last " type=bgm"; "@sound
			// name=bgm/title type=bgm" gives "bgm/title".
			Regex r = new Regex ("name=(?<name>.+) type=bgm");
			Match m = r.Match (str);
			me._bgmName = string.Empty;
			if (m.Success) {
				me._bgmName = m.Groups ["name"].Value;
			}

			me._isStop = false;
			if (str.IndexOf ("@sound stop=ok type=bgm") == 0) {
				me._isStop = true;
			}
			return me;
		}
	}
}
