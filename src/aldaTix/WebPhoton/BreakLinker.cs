/*
 * On Photon's disconnect callback, logs and calls update on the assigned object's IUpdate; its own
 * update does nothing.
 */
using UnityEngine;
using aldaTix.i;

namespace aldaTix.WebPhoton {
	public class BreakLinker : MonoBehaviour, IUpdate {

		[SerializeField] GameObject _IUpdate;

		void Start () {
		}

		void Update () {
		}

		public void update() {
		
		}

		void OnDisconnectedFromPhoton () {
			Debug.Log (this.GetType().FullName + " OnDisconnectedFromPhoton");
			_IUpdate.GetComponent<IUpdate> ().update();
		}
	
	}
}
