/*
 * Shows a "connecting..." dialog, fetches the player name through an IGetYield<string> component,
 * then waits until the room-list callback arrives before hiding the dialog. isStart reads the same
 * flag, so other code can poll it to learn when rooms are available.
 */
using UnityEngine;
using System.Collections;
using aldaTix.i;

namespace aldaTix.WebPhoton {

	public class Linker : MonoBehaviour, IStart {

		[SerializeField] GameObject _IGetYield_playerName;

		private bool _canGetRoom = false;

		void Start () {
			StartCoroutine (login());
		}

		void Update () {
		}

		IEnumerator login() {

			Canvas canvas = GameObject.Find ("Canvas").GetComponent<Canvas> ();
			GameObject iDialog = Resources.Load ("Scene/Common/DialogZero") as GameObject;
			IDialog2 iDialog2 = iDialog.GetComponent<IDialog2> ().show (canvas);
			iDialog2.setContent (0, "connecting...");

			IGetYield<string> iGetYield = _IGetYield_playerName.GetComponent<IGetYield<string>>();

			string playerName = string.Empty;
			yield return StartCoroutine (iGetYield.get (delegate(string r) {
				playerName = r;
			}));

			while (!_canGetRoom) {
				yield return 0;
			}

			iDialog2.hide();
		}

		public bool isStart() {
			return _canGetRoom;
		}

		/// <summary>
		/// Photon room-list callback; setting the flag ends login's wait loop and makes isStart
		/// true.
		/// </summary>
		void OnReceivedRoomListUpdate () {
			Debug.Log (this.GetType ().FullName + " OnReceivedRoomListUpdate");
			_canGetRoom = true;
		}
	}
}
