/*
 * Plays the spoken line for a card event when the voice setting in BetweenScenes is on. The card
 * type picks the base sound id, and the same setting can then add a language suffix.
 */
using UnityEngine;
using System.Collections.Generic;
using aldaTix.Sound;
using Zalletix.Data;
using Shephy;

namespace Zalletix.Game{
	public class Voice : MonoBehaviour {
		Sound _sound;
		void Awake () {
			_sound = Sound.getInstance();
		}

		void Start () {
		}

		void Update () {
		}

		public void playVoice( CardEvent ce ) {
			Dictionary<string, object> betweenScenesData = BetweenScenes.getDic();
			string soundid = string.Empty;
			// A VOICE value of 0 leaves soundid empty, so nothing is played. Card types missing
			// from the switch are given no id.
			if( (long)betweenScenesData[BetweenScenes.VOICE] != 0 ) {//預言者ボイス有効
				switch( ce.type ) {
				case CardEvent.Type.FLOURISH:soundid = "SE/ev05";break;//繁殖期
				case CardEvent.Type.BE_FRUITFUL:soundid = "SE/ev01";break;//実りの秋
				case CardEvent.Type.MULTIPLY:soundid = "SE/ev02";break;//多産
				case CardEvent.Type.PLAGUE:soundid = "SE/ev13";break;//疫病
				case CardEvent.Type.MUTTON:soundid = "SE/ev20_2";break;//豊穣の冬
				case CardEvent.Type.LIGHTNING:soundid = "SE/ev09";break;//雷雨
				case CardEvent.Type.FALLING_RACK:soundid = "SE/ev07";break;//複数害悪カード
				case CardEvent.Type.STORM:soundid = "SE/ev10";break;//嵐
				case CardEvent.Type.WOLVES:soundid = "SE/ev08";break;//オオカミ
				case CardEvent.Type.METEOR:soundid = "SE/ev11";break;//隕石
				case CardEvent.Type.SLUMP:soundid = "SE/ev15";break;//不況
				case CardEvent.Type.SHEPHION:soundid = "SE/ev12";break;//シープ・オブ・シオン
				case CardEvent.Type.PLANNING_SHEEP:soundid = "SE/ev17";break;//羊計画
				case CardEvent.Type.INSPIRATION:soundid = "SE/ev19";break;//閃き
				case CardEvent.Type.SHEEP_DOG:soundid = "SE/ev16";break;//羊飼い
				case CardEvent.Type.CROWDING:soundid = "SE/ev14";break;//過密
				case CardEvent.Type.FILL_THE_EARTH:soundid = "SE/ev03";break;//地に満つ
				case CardEvent.Type.DOMINION:soundid = "SE/ev04";break;//支配
				case CardEvent.Type.GOLDEN_HOOVES:soundid = "SE/ev06";break;//金の蹄
				case CardEvent.Type.ALL_PURPOSE_SHEEP:soundid = "SE/ev18";break;//万能羊
				}
			}
			// A value of 2 selects the English recording by appending _en; for example, SE/ev05
			// becomes SE/ev05_en.
			if( (long)betweenScenesData[BetweenScenes.VOICE] == 2 ) {
				soundid += "_en";
			}
			// This empty check stops the VOICE-0 case from calling play with no id.
			if( soundid != string.Empty ) {
				_sound.play(soundid);
			}
		}
	}
}
