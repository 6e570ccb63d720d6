using elteRo.AdvSystem;
using UnityEngine;

namespace elteRo.AdvSystem {
	public class ADVMain : MonoBehaviour {

		public string sceinario = string.Empty;

		void Start () {
			ADVSound.setup ();
		}

		void Update () {
		
		}
	}
}
