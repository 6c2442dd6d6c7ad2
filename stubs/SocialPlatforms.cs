// Placeholder for the Unity engine's UnityEngine.SocialPlatforms namespace: four files of src/
// import it and use nothing from it, so it only has to exist.
namespace UnityEngine.SocialPlatforms
{
    internal static class Placeholder { }
}
