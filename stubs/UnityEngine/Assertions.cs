// Stand-in for the Unity engine's UnityEngine.Assertions namespace: the game imports it and uses
// nothing from it.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
