/*
 * Component that loads the scene named in its serialized field when OnClick runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace elteRo.Scene
{
	public class MChangeScene : MonoBehaviour
	{
		[SerializeField] private string _sceneName = string.Empty;

		public void OnClick ()
		{
			SceneManager.LoadScene (_sceneName);
		}
	}
}
