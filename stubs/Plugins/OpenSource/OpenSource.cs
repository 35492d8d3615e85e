// Stand-in for the OpenSource namespace of an asset pack of unknown origin: the game imports it but uses nothing from it; a type makes it exist for another assembly.
namespace OpenSource
{
	internal static class NamespaceAnchor
	{
	}
}
