using UnityEngine;
using UnityEngine.UI;

namespace Zalletix.Upgrade
{
	public class DialogSyoho : MonoBehaviour
	{
		[SerializeField]
		Text _text_content;

		// Use this for initialization
		void Start()
		{
			_text_content.text = "いろいろ";

		}

		// Update is called once per frame
		void Update()
		{

		}

		/// <summary>
		/// Only deactivates the object, so it can be shown again later.
		/// </summary>
		public void OnClick_close()
		{
			// Dialogを閉じる
			this.gameObject.SetActive(false);
		}
	}
}
