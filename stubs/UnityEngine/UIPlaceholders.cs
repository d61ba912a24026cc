// Stand-in for the Unity engine's UnityEngine.UI and UnityEngine.Sprites namespaces: the game imports them without using them,
// so each holds one empty placeholder type only to make those using lines compile.
namespace UnityEngine.UI
{
	internal static class Placeholder { }
}

namespace UnityEngine.Sprites
{
	internal static class Placeholder { }
}
