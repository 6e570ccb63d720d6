/*
 * Keeps the hand card buttons selectable only while no field card is dragged. SetFieldCardDrug
 * records the flag, and Update pushes it to each SelectCard only when both flags match, which
 * means the state has just changed.
 */
using UnityEngine;
using UnityEngine.UI;
using Shephy;

namespace Zalletix.Game
{
	public class HandCardChecker : MonoBehaviour
	{
		[SerializeField]
		Button[] _array_button_card;

		bool bDrugFieldCard = false;
		bool bHandCardUsable = true;
		
		// Use this for initialization
		void Start()
		{
			
		}
		
		// Update is called once per frame
		void Update()
		{
			if( _array_button_card.Length == 0)
			{
				return;
			}

			if( bDrugFieldCard == bHandCardUsable)
			{
				bHandCardUsable = !bDrugFieldCard;

				SelectCard sc = null;
				for (int i = 0; i < _array_button_card.Length; i++)
				{
					sc = _array_button_card[i].GetComponent<SelectCard>();
					if( sc != null)
					{
						sc.SetCardCanSelect( bHandCardUsable);
					}
				}
			}
		}

		public void SetFieldCardDrug( bool bFlag)
		{
			this.bDrugFieldCard = bFlag;
		}
	}
}
