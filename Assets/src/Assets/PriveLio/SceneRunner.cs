using UnityEngine;

namespace PriveLio
{
	// Hidden helper object of the framework: marks one engine run (a new one after the engine was reset,
	// which destroys it) and polls the escape key each frame for Scene.
	internal sealed class SceneRunner : MonoBehaviour
	{
		static SceneRunner instance;
		static int run;

		// Number of the current engine run; framework caches compare it to drop state of an earlier run.
		public static int Run
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("SceneRunner").AddComponent<SceneRunner>();
					run++;
				}
				return run;
			}
		}

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
				Scene.OnEscapeKey();
		}
	}
}
