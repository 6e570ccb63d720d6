/*
 * Sets app-wide runtime options once at startup. It then shows two logos in turn and changes scene
 * after the configured waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using aldaTix.Sound;
using elteRo.Scene;
using Zalletix.Data;
using Shephy;

namespace Zalletix.Logo{
	public class Logo : MonoBehaviour {
		[SerializeField]MChangeScene _mChangeScene;
		[SerializeField]GameObject _goArcLogo;
		[SerializeField]GameObject _goLansalinLogo;
		[SerializeField]float _waitFirst;
		[SerializeField]float _waitSecond;
		bool _canUpdate = true;

		void Start () {
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 30;
			Input.multiTouchEnabled = false;
			Sound.setup();
			Font.textureRebuilt += Std.FontCallbackFunc;

			Dictionary<string, object> dic = BetweenScenes.getDic();
			// Defaults to 1 when unset. A value of 0 locks the screen to portrait, then one frame
			// later switches to auto-rotation limited to portrait directions.
			long displayDirection = 1;
			if( dic.ContainsKey(BetweenScenes.DISPLAY_DIRECTION) ) {
				displayDirection = (long)dic[BetweenScenes.DISPLAY_DIRECTION];
			}
			if( displayDirection == 0 ) {
				Screen.orientation = ScreenOrientation.Portrait;
				Screen.autorotateToLandscapeLeft = false;
				Screen.autorotateToLandscapeRight = false;
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = true;
				StartCoroutine( "changeLandscapeAuto" );
			}
		}

		IEnumerator changeLandscapeAuto() {
			yield return null;
			Screen.orientation = ScreenOrientation.AutoRotation;
		}

		void Update () {
			// The coroutine clears _canUpdate before its first yield, so only one run starts.
			if( _canUpdate ) {
				StartCoroutine( changeScene() );
			}

		}

		/// <summary>
		/// The timing runs: first logo, _waitFirst seconds, second logo, _waitSecond seconds, then
		/// the scene change.
		/// </summary>
		IEnumerator changeScene() {
			_goArcLogo.SetActive(true);
			_canUpdate = false;
			yield return new WaitForSeconds( _waitFirst );
			_goLansalinLogo.SetActive(true);
			yield return new WaitForSeconds( _waitSecond );
			_mChangeScene.OnClick();
		}

		/// <summary>
		/// Shows the second logo ahead of the timed step.
		/// </summary>
		public void EndShowArcLogo() {
			_goLansalinLogo.SetActive(true);
		}
	}
}
