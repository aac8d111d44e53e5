// Stands in for the Unity engine's UI and scene manager, which can't be had here, with only the
// members that the game's scripts call.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		// Takes effect at the end of the frame.
		public static void LoadScene(string sceneName)
		{
			Engine.LoadAtEndOfFrame(Engine.Index(sceneName));
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.LoadAtEndOfFrame(sceneBuildIndex);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = Engine.scene };
		}
	}
}
