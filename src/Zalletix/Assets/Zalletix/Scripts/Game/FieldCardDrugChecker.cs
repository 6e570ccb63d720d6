/*
 * Recomputes each frame whether any field card button's FieldCardController reports a press.
 * Buttons that have no controller are skipped, and the loop stops at the first pressed one.
 * GameController reads this result.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalletix.Game {
	public class FieldCardDrugChecker : MonoBehaviour {

		// カードボタン
		[SerializeField] private Button[] _array_button_card;

		// ドラッグしているかどうか
		private bool bDrugFieldCard;

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
			bDrugFieldCard = false;
			if(_array_button_card.Length > 0){
				FieldCardController fcc = null;
				for(int i=0; i<_array_button_card.Length; i++){
					fcc = _array_button_card[i].GetComponent<FieldCardController>();
					if(fcc != null && fcc.IsFieldCardDrug()){
						bDrugFieldCard = true;
						break;
					}
				}
			}
		}

		public bool IsFieldCardDrug(){
			return bDrugFieldCard;
		}
	}
}
