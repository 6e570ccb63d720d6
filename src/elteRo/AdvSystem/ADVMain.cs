/*
 * Runs the scenario one line at a time. Each trimmed, non-empty line is offered to this object's
 * ICommandMaker components: the first to accept builds a command that runs to completion and is
 * then destroyed, and lines no maker accepts are appended to the main text. ADVSound.setup runs
 * first so the volume keys exist.
 */
using elteRo.AdvSystem;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace elteRo.AdvSystem {
	public class ADVMain : MonoBehaviour {

		public string sceinario = string.Empty;
		[SerializeField] Text _text_main;

		void Start () {
			ADVSound.setup ();
			StartCoroutine (run ());
		}

		void Update () {
		
		}

		IEnumerator run () {
			ICommandMaker[] makers = GetComponents<ICommandMaker> ();
			string now = null;
			string[] lines = null;
			for (int i = 0; ; i++) {
				if (now != sceinario) {
					now = sceinario;
					lines = now.Split ('\n');
					i = 0;
				}
				if (i >= lines.Length) {
					yield break;
				}
				string str = lines [i].Trim ();
				if (str.Length == 0) {
					continue;
				}
				// Makers are tried in GetComponents order, so when two accept a line, the earlier
				// component wins.
				ICommandMaker maker = System.Array.Find (makers, m => m.isCommand (str));
				if (maker == null) {
					_text_main.text += (_text_main.text.Length == 0 ? "" : "\n") + str;
					continue;
				}
				ICommand command = maker.getCommand (str, gameObject);
				command.doCommand ();
				while (!command.isEnd ()) {
					yield return null;
				}
				command.DestroyCommand ();
			}
		}
	}
}
