/*
 * "@end name=Scene" asks DirectChangeScene to load the named scene. isEnd always returns false, so
 * ADVMain keeps waiting on this command and reads no further line.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using elteRo.Scene;

namespace elteRo.AdvSystem {
	public class CommandEnd : MonoBehaviour, ICommand, ICommandMaker {

		[SerializeField] DirectChangeScene _dChangeScene;

		private string _sceneName = string.Empty;

		void Start () {}

		void Update () {}

		void ICommand.doCommand() {

			_dChangeScene.changeScene (_sceneName);
		}

		bool ICommand.isEnd () {
			return false;
		}

		void ICommand.DestroyCommand () {
			Destroy (this);
		}

		bool ICommandMaker.isCommand(string str) {
			Regex r = new Regex("@end name=.+");
			Match m = r.Match(str);
			return m.Success;
		}

		ICommand ICommandMaker.getCommand (string str, GameObject go) {
			
			Regex r = new Regex("name=.+");
			Match m = r.Match(str);

			CommandEnd me = go.AddComponent<CommandEnd>();

			// The match runs from "name=" to the end of the line, and the substring drops the
			// prefix; "@end name=Title" gives "Title".
			me._sceneName = m.Value.Substring ("name=".Length);
			me._dChangeScene = this._dChangeScene;

			return me;
		}
	}
}
