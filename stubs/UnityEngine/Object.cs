// Stands in for the Unity engine: placeholder, filled below.
namespace UnityEngine { }
