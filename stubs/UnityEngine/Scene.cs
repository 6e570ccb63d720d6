// Part of the Unity engine stand-in: SceneManager (scenes are built by the builders the player registers).
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
	}
}
