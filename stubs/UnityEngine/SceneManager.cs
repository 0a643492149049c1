// Stand-in for Unity's scene loading (not Unity itself): the host registers each scene's build by name,
// in build order; a load happens at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static int pending = -1;

		public static void Add(string name, Action build) => scenes.Add((name, build));
		public static void LoadScene(int index) => pending = index;
		public static void LoadScene(string name) => pending = scenes.FindIndex(s => s.name == name);

		/// <summary>Loads the scene asked for, if any: the frame calls it last, the host at the start.</summary>
		public static void LoadPending()
		{
			if (pending < 0) return;
			Action build = scenes[pending].build;
			pending = -1;
			Engine.Load(build);
		}
	}
}
