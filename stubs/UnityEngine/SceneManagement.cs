// Stand-in for Unity's UnityEngine.SceneManagement: only the sceneLoaded event, raised by EngineHost.Host.LoadScene.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		public string name { get; set; }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);

		internal static void ClearHandlers() => sceneLoaded = null;
	}
}
