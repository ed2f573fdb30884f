// Stands in for the Unity engine: how a scene is loaded (the game loads single scenes).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
