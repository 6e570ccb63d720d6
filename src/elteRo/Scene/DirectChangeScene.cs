/*
 * Component that loads the named scene in place of the open ones.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace elteRo.Scene
{
	public class DirectChangeScene : MonoBehaviour
	{
		public void changeScene (string sceneName)
		{
			SceneManager.LoadScene (sceneName);
		}
	}
}
