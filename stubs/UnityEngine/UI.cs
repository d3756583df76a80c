// Plain stand-in for the engine's UI module namespace: JokerController imports it and uses none
// of it.
namespace UnityEngine.UI
{
	internal static class Module
	{
	}
}
