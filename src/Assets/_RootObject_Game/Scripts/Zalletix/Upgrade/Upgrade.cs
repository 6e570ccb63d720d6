/*
 * Handles Upgrade scene navigation. One button opens Transaction after recording Upgrade as its
 * return target, and the back button returns to the scene named by PREVIOUS_SCENE.
 */
using UnityEngine;
using elteRo.Scene;
using Shephy;
using UnityEngine.UI;
using aldaTix.Sound;
using Zalletix.Data;

namespace Zalletix.Upgrade
{
	public class Upgrade : MonoBehaviour
	{

		[SerializeField]
		private DirectChangeScene _directChangeScene;

		private Sound _sound;

		public enum SceneNo
		{
			Title,
			StartMenu,
		}

		string[] _backSceneName = { "Title", "StartMenu" };

		void Start ()
		{
			_sound = Sound.getInstance();
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}

		public void OnClick_Syoho()
		{
			_sound.play("SE/ok");

			var dictionaryBetweenScenes = BetweenScenes.getDic();
			// Stored as a long of Transaction.SceneNo so that Transaction.OnClick can map it back
			// to "Upgrade".
			dictionaryBetweenScenes[BetweenScenes.PREVIOUS_SCENE] = (long)Transaction.Transaction.SceneNo.Upgrade;
			BetweenScenes.setDic(dictionaryBetweenScenes);

			this._directChangeScene.changeScene("Transaction");
		}

		public void OnClickBack()
		{
			_sound.play("SE/ng");

			var dict = BetweenScenes.getDic();
			long num = (long)dict[BetweenScenes.PREVIOUS_SCENE];
			// Indices outside the two SceneNo members, such as 2 or -1, fall back to Title. The
			// order of _backSceneName must match the enum.
			long sceneLen = System.Enum.GetValues(typeof(SceneNo)).Length;
			if (num >= sceneLen || num < 0)
			{
				num = (long)SceneNo.Title;
			}
			_directChangeScene.changeScene(_backSceneName[num]);
		}
	}
}
