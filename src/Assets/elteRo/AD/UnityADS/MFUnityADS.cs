/*
 * Keeps a button disabled until Unity Ads reports an ad ready. A click shows the default placement
 * with the game paused and calls update on the IUpdate component whatever the show result is.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using aldaTix.i;

namespace elteRo.AD.UnityADS {
	public class MFUnityADS : MonoBehaviour {

		[SerializeField] Button _button;
		[SerializeField] GameObject _iUpdate;

		void Start () {
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);
			_button.interactable = false;
		}

		void Update () {
			// Once enabled, the button is never disabled again.
			if (Advertisement.IsReady()) {
				_button.interactable = true;
			}
		}

		public void OnClick() {
			ShowOptions options = new ShowOptions();
			options.pause = true;
			options.resultCallback = delegate(ShowResult result) {
				_iUpdate.GetComponent<IUpdate>().update ();
			};
			Advertisement.Show (null, options);
		}

	}	
}
