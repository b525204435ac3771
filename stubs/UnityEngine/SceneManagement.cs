// Stand-in for Unity's engine: UnityEngine.SceneManagement (no scene files: a loaded scene is empty).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Progress reaches 0.9 in the next frame; the frame after, every root not kept by
        /// DontDestroyOnLoad is destroyed and the new, empty scene is active.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.tickers.Add(() =>
            {
                if (op.progress < 0.9f)
                {
                    op.progress = 0.9f;
                    return true;
                }
                foreach (GameObject root in Engine.Roots)
                    if (!root.keep) Engine.DestroyNow(root);
                op.Complete();
                return false;
            });
            return op;
        }
    }
}
