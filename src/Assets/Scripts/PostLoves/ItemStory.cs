/*
 * One entry in the story list. It holds its UI parts plus the index and CSV row that
 * PostLovesScrollView assigns, and forwards clicks to that view's setItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Zalletix.PostLoves
{
	public class ItemStory : MonoBehaviour
	{
		public Text text_title;
		public Text text_level;
		public Image image_thumbnail;
		public Image image_lock;
		public Image image_clear;

		public GameObject _go_trial;

		[HideInInspector]
		public int index;
		[HideInInspector]
		public Dictionary<string, string> dic;

		[SerializeField]
		private PostLovesScrollView _plScrollView;

		void Start()
		{
	
		}
	
		void Update()
		{
	
		}

		public void OnClick()
		{
			_plScrollView.setItem(this);
		}
	}
}
