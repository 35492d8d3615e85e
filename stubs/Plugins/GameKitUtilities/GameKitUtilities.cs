// Stand-in for the GameKit.Utilities namespace of a GameKit helper pack: the game imports it but uses nothing from it; a type makes it exist for another assembly.
namespace GameKit.Utilities
{
	internal static class NamespaceAnchor
	{
	}
}
