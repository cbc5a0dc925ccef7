/*
 * Loads the scene named in ToScene when GoToNextScene is called.
 */
using UnityEngine;

namespace NorleTro.SceneTransition.Example
{
    public class GoScript : MonoBehaviour
    {
        public string ToScene;

        public void GoToNextScene()
        {
            SceneLoader.LoadScene(ToScene);
        }
    }
}
