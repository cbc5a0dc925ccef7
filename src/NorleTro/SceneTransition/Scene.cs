/*
 * Holds a scene's name and build index as a pair.
 */
namespace NorleTro.SceneTransition
{
    class Scene
    {
        public string SceneName;
        public int BuildIndex;
    }
}
