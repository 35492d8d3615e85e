// Stand-in for the U3DXT iOS plug-in off iOS (UNITY_IPHONE undefined): its namespaces, the error event arguments and the leaderboard time scope; the GameKit calls themselves are iOS-only and absent.
using System;

namespace U3DXT.Core
{
	public class U3DXTErrorEventArgs : EventArgs
	{
	}
}

namespace U3DXT.iOS.Native.GameKit
{
	public enum GKLeaderboardTimeScope
	{
		Today,
		Week,
		AllTime
	}
}

// namespaces the game imports but uses nothing from off iOS; a type makes each exist for another assembly
namespace U3DXT.iOS.GameKit
{
	internal static class NamespaceAnchor
	{
	}
}

namespace U3DXT.iOS.Native.Foundation
{
	internal static class NamespaceAnchor
	{
	}
}

namespace U3DXT.iOS.StoreKit
{
	internal static class NamespaceAnchor
	{
	}
}
