// Stand-in for the Unity engine: there are no scene files, so a load only records the index asked
// for and every object stays.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int? sceneAsked;

        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            sceneAsked = sceneBuildIndex;
        }
    }
}
