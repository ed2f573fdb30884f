// Stands in for the Unity player's scenes: for each scene, the game's components at its root, created on
// their GameObjects as the scene would hold them.
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public static void Build(string sceneName)
        {
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        }
    }
}
