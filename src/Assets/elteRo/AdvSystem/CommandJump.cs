/*
 * "@jump name=F" replaces ADVMain's scenario text with Fixed.getScenario(F); ADVMain notices the
 * changed string and restarts from the new text's first line.
 */
using UnityEngine;

namespace elteRo.AdvSystem {
	public class CommandJump : MonoBehaviour, ICommand, ICommandMaker {//@jump name=ファイル名

		[SerializeField] ADVMain _adv;

		private static readonly string jump = "@jump name=";
		
		private bool _isEnd = false;
		private string _fileName = string.Empty;

		void Start () {
		}

		void Update () {
		}

		void ICommand.doCommand() {
			_adv.sceinario = Fixed.getScenario (_fileName);
			_isEnd = true;
		}

		bool ICommand.isEnd () {
			return _isEnd;
		}
		public void DestroyCommand () {
			Destroy (this);
		}

		public bool isCommand(string str) {
			if (str.IndexOf (jump) != 0) {
				return false;
			}
			return true;
		}


		ICommand ICommandMaker.getCommand (string str, GameObject go) {

			CommandJump me = go.AddComponent<CommandJump>();
			// Takes everything after the prefix, so "@jump name=ch2" gives "ch2".
			me._fileName = str.Substring(jump.Length);
			me._adv = this._adv;
			return me;
		}
	}
}
