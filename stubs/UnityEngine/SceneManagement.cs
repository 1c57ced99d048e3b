// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): scenes are not written, so loading
// one makes it the active scene and destroys every object that DontDestroyOnLoad did not keep.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string activeScene = string.Empty;

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        public static void LoadScene(string sceneName)
        {
            activeScene = sceneName;
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && !g.keep).ToArray())
            {
                PlayerLoop.DestroyNow(g);
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            PlayerLoop.nextFrame.Add(() =>
            {
                LoadScene(sceneName);
                operation.isDone = true;
            });
            return operation;
        }
    }
}
