using UnityEngine;
using UnityEngine.UI;
using Shephy;

namespace Zalletix.Game
{
	public class ItemDeckScroll : MonoBehaviour
	{
		public Image image_card;

		[HideInInspector]
		public int index;

		[HideInInspector]
		public CardEvent ce;

		[HideInInspector]
		public CardSheep cs = null;

		[SerializeField]
		DialogDeckScroll _ddScroll;

		// Use this for initialization
		void Start()
		{
			
		}
		
		// Update is called once per frame
		void Update()
		{
			
		}

		/// <summary>
		/// Passes this whole item, with its index, ce and cs, to the dialog.
		/// </summary>
		public void OnClick()
		{
			_ddScroll.setItem( this);
		}

	}
}
