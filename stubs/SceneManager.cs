// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the host registers a builder for each build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static int? pending;

        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}
