/*
 * Runs the Transaction scene. Each frame it shows scroll arrows based on the scroll position, and
 * its back button returns to the scene recorded in BetweenScenes.PREVIOUS_SCENE.
 */
using UnityEngine;
using elteRo.Scene;
using Shephy;
using UnityEngine.UI;
using aldaTix.Sound;
using Zalletix.Data;

namespace Zalletix.Transaction
{
	public class Transaction : MonoBehaviour
	{

		[SerializeField]
		private DirectChangeScene _directChangeScene;

		[SerializeField]
		ScrollRect _scrollRect;
		[SerializeField]
		Image _image_up;
		[SerializeField]
		Image _image_down;

		public enum SceneNo
		{
			PostLoves,
			Upgrade,
			Title,
		}

		/// <summary>
		/// Scene names indexed by SceneNo, so their order must match the enum.
		/// </summary>
		string[] _backSceneName = { "PostLoves", "Upgrade", "Title" };

		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
			SetScrollArrow();
		}

		void SetScrollArrow()
		{
			// verticalNormalizedPosition is 0 at the bottom and 1 at the top. Near the bottom only
			// the up arrow shows, near the top only the down arrow shows, and in between both
			// show.
			if(_scrollRect.verticalNormalizedPosition < 0.05f)
			{
				_image_up.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
				_image_down.color = new UnityEngine.Color(1f, 1f, 1f, 0f);
			}
			else if(_scrollRect.verticalNormalizedPosition > 0.95f)
			{
				_image_up.color = new UnityEngine.Color(1f, 1f, 1f, 0f);
				_image_down.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
			}
			else
			{
				_image_up.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
				_image_down.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
			}
		}

		public void OnClick()
		{
			var sound = aldaTix.Sound.Sound.getInstance();
			sound.play("SE/ng");

			var dict = BetweenScenes.getDic();
			long num = (long)dict[BetweenScenes.PREVIOUS_SCENE];
			long sceneLen = System.Enum.GetValues(typeof(SceneNo)).Length;
			// An index outside the enum falls back to Title; for example, 5 with three members
			// does.
			if (num >= sceneLen || num < 0)
			{
				num = (long)SceneNo.Title;
			}
			_directChangeScene.changeScene(_backSceneName[num]);

		}
	}
}
