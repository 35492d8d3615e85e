/*
 * The backend server the game targets: local, office or live.
 */
using UnityEngine;

public enum ServerLocation {
    Local,
    Office,
    Live,
}
