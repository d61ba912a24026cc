// Stand-in for the Unity engine's KeyCode: the keys the game asks about (Unity's values).
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}
}
