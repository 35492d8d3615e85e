// Stand-in for the LocalizedText namespace of an asset pack of unknown origin: the game imports it but uses nothing from it; a type makes it exist for another assembly.
namespace LocalizedText
{
	internal static class NamespaceAnchor
	{
	}
}
