// Stands in for the Unity engine: the callbacks around serializing an object (Instantiate calls them when it copies one).
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
