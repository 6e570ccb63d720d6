/*
 * Shows or hides the switch icon, small window and remaining-card count based on the FIELD_INFO
 * flag kept in BetweenScenes. Start applies the saved flag, and OnClick toggles and stores it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Zalletix.Data;

/// <summary>
/// とったぞマジック配置情報.(計算)
/// </summary>
namespace Zalletix.Game {
	public class FieldInfo : MonoBehaviour {

        // スイッチアイコン
		[SerializeField] private GameObject _go_switch;
		// 小ウィンドウ
		[SerializeField] private GameObject _go_smallWindow;
        //手札残り枚数表示
        [SerializeField] private GameObject _go_deckcount;

        //ボタン
        [SerializeField] private UnityEngine.UI.Image _button;
		
		// Use this for initialization
		void Start () {
			// 配置情報を計算する盤面が見えているかどうか。
			Dictionary<string, object> dic_save = BetweenScenes.getDic();
			// The flag is stored as a boxed long. A value of 0 shows the three panels and dims the
			// button to half alpha, and any other value hides them and gives the button full
			// alpha.
			if((long)dic_save[BetweenScenes.FIELD_INFO] == (long)0){	// しない
                _button.color = new Color(_button.color.r, _button.color.g, _button.color.b, 0.5f);
				_go_switch.SetActive(true);
				_go_smallWindow.SetActive(true);
				_go_deckcount.SetActive(true);
			}else{	// する
                _button.color = new Color(_button.color.r, _button.color.g, _button.color.b, 1.0f);
                _go_switch.SetActive(false);
				_go_smallWindow.SetActive(false);
				_go_deckcount.SetActive(false);
			}
		}
		
		// Update is called once per frame
		void Update () {
			
		}

		// ボタンクリック.
		public void OnClick(){
			// チュートリアルナビ表示中はクリックさせない
			if(GameController._goNavigation != null){
				// Clicks are ignored while a tutorial navigation object exists.
				return;
			}

			// マジック配置情報の表示/非表示
			aldaTix.Sound.Sound sound = aldaTix.Sound.Sound.getInstance();
			sound.play("SE/ok");
			
			Dictionary<string, object> dic_save = BetweenScenes.getDic();
			// Flips the flag between 0 and 1 and applies the matching visibility right away. The
			// dictionary is then written back so later scenes see the new choice.
			if((long)dic_save[BetweenScenes.FIELD_INFO] == (long)0){	// しない⇒する
				dic_save[BetweenScenes.FIELD_INFO] = (long)1;
				_button.color = new Color(_button.color.r, _button.color.g, _button.color.b, 1.0f);
				_go_switch.SetActive(false);
				_go_smallWindow.SetActive(false);
				_go_deckcount.SetActive(false);
			}else{	// する⇒しない
				dic_save[BetweenScenes.FIELD_INFO] = (long)0;
                _button.color = new Color(_button.color.r, _button.color.g, _button.color.b, 0.5f);
                _go_switch.SetActive(true);
				_go_smallWindow.SetActive(true);
				_go_deckcount.SetActive(true);
			}
			BetweenScenes.setDic(dic_save);
		}
	}
}
