/*
 * Raises a one-frame click flag: OnClick sets it and LateUpdate clears it, so only Update code in
 * that frame sees it.
 */
using UnityEngine;

namespace elteRo.AdvSystem {
	public class ClickChecker : MonoBehaviour {

		private bool _isClick = false;
		public bool IsClick { get { return _isClick; } private set { _isClick = value; } }

		void Start () {}

		void Update () {}

		public void OnClick () {
			_isClick = true;
		}

		public void LateUpdate() {
			_isClick = false;
		}
	}
}
