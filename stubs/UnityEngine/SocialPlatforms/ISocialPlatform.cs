// Stands in for the Unity engine: ISocialPlatform, the social service (sign-in, achievements) a platform plug-in provides.
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
    }
}
