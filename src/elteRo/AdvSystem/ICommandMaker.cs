/*
 * Recognizes a scenario line and builds its command on a GameObject.
 */
using UnityEngine;

namespace elteRo.AdvSystem {
	public interface ICommandMaker {
		bool isCommand (string str);
		ICommand getCommand (string str, GameObject go);
	}
}
