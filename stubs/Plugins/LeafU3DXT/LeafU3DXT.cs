// Stand-in for the Leaf.U3DXT.Core namespace of a U3DXT add-on: the game imports it but uses nothing from it; a type makes it exist for another assembly.
namespace Leaf.U3DXT.Core
{
	internal static class NamespaceAnchor
	{
	}
}
