/*
 * Rebuilds the scroll list of the current hand. resetCard destroys the old children under
 * _trans_insert and clones the hidden template _baseData once per card. Each clone gets the card's
 * sprite and its hand position as _index. getList returns the live list rather than a copy.
 */
using System.Collections.Generic;
using UnityEngine;
using Shephy;

namespace Zalletix.Game
{
	public class HandCardScrollView : MonoBehaviour
	{
		[SerializeField]
		SelectCard _baseData;

		[SerializeField]
		Transform _trans_insert;

		List<SelectCard> _list_selectCard = new List<SelectCard>();

		// Use this for initialization
		void Start()
		{
			_baseData.gameObject.SetActive(false);
		}

		// Update is called once per frame
		void Update()
		{
			
		}

		public void resetCard()
		{
			_list_selectCard.Clear();

			foreach (Transform tr in _trans_insert)
			{
				Destroy(tr.gameObject);
			}

			int nIndex = 0;
			var list_handCard = ManagerHandCard.getCopyHandCard();
			foreach (var card in list_handCard)
			{
				SelectCard nGo = Instantiate(_baseData);
				nGo._image_card.sprite = DrawManager.getEventCard(card);
				nGo._index = nIndex;
				nIndex++;
				nGo.transform.SetParent(_trans_insert, false);
				nGo.gameObject.SetActive(true);
				_list_selectCard.Add(nGo);
			}
		}

		public List<SelectCard> getList()
		{
			return _list_selectCard;
		}

	}
}
