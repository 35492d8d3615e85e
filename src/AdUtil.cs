/*
 * Shows a popup ad only when the binding holds at least one ad and the network is reachable;
 * TryPopupAd reports whether it showed one.
 */
using UnityEngine;
using Garlalor.Utils;
using Garlalor.Utils.Animation;
using Garlalor.WarriorMonk;

public static class AdUtil {
    public static bool HasAdToDisplay       { get { return PopupAdBinding.GetAdListCount() > 0 && Application.internetReachability != NetworkReachability.NotReachable; } }

    public static bool TryPopupAd() {
        if (HasAdToDisplay) {
            PopupAdBinding.Show();
            return true;
        }
        return false;
    }
}
