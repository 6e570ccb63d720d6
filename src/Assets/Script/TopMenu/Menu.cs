/*
 * Each menu button plays a sound and changes to a named scene. The play-data and gallery entries
 * are shown only when the payment record marks the game as paid.
 */
using UnityEngine;
using System.Collections.Generic;
using aldaTix.Sound;
using elteRo.Scene;
using Zalletix.Data;

namespace Zalletix.Menu{
	public class Menu : MonoBehaviour {
		[SerializeField] GameObject _go_playdata;
		[SerializeField] GameObject _go_galley;
		[SerializeField] DirectChangeScene _directChangeScene;
		Sound _sound;
		void Start () {
			_sound = Sound.getInstance();
			Dictionary<string, object> dic = PaymentData.getDic();
			// Any value other than 1 leaves both entries as they were set in the scene.
			if( (long)dic[PaymentData.IS_PAY] == 1) {
				_go_playdata.SetActive(true);
				_go_galley.SetActive(true);
			}
		}

		void Update () {
		}

		public void OnClick_howTo() {
			_sound.play( "SE/ok" );
			_directChangeScene.changeScene("HowTo");
		}

		public void OnClick_setting() {
			_sound.play( "SE/ok" );
			_directChangeScene.changeScene("Setting");
		}
		public void OnClick_playData() {
			_sound.play( "SE/ok" );
			_directChangeScene.changeScene("PlayData");
		}

		public void OnClick_Gallery() {
			_sound.play( "SE/ok" );
			_directChangeScene.changeScene("Gallery");
		}

		public void OnClick_Credit() {
			_sound.play( "SE/ok" );
			_directChangeScene.changeScene("Credit");
		}

		public void OnClick_rule() {
			// Records Menu as the previous scene so the Rule scene knows where it came from.
			Dictionary<string, object> dic = BetweenScenes.getDic();
			dic[BetweenScenes.PREVIOUS_SCENE] = (long)Rule.Rule.SceneNo.Menu;
			BetweenScenes.setDic(dic);
			_sound.play( "SE/ok" );
			_directChangeScene.changeScene("Rule");
		}

		public void OnClick_Achievement() {
			_sound.play( "SE/ok" );
			_directChangeScene.changeScene("Achievement");
		}

		public void OnClick_return() {
			// Going back uses the ng sound rather than ok.
			_sound.play( "SE/ng" );
			_directChangeScene.changeScene("StartMenu");
		}
	}
}
