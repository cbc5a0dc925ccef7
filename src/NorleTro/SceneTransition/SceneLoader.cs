/*
 * Forwards the scene name to SceneManager.LoadScene with no checks of its own.
 */
using UnityEngine.SceneManagement;

namespace NorleTro.SceneTransition
{
    public static class SceneLoader
    {
        public static void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
