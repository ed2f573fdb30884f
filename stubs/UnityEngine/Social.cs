// Stands in for the Unity engine: Social, holding the social platform a plug-in made active.
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
    }
}
