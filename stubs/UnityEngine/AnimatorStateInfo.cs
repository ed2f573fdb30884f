// Stands in for the Unity engine: AnimatorStateInfo, the state an Animator is in, known by its name.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private string stateName;

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }
}
