/*
 * Holds references to a window's background, corner pieces, button and cloud pattern, and can
 * spread the corners to the UI camera's edges.
 */
using UnityEngine;
using Garlalor.WarriorMonk;
using Garlalor.Utils;

public class Window : MonoBehaviour
{
    [SerializeField]
    public tk2dSprite Background;
    //四个角的那一块
    [SerializeField]
    public tk2dSprite LeftTopCorner;
    [SerializeField]
    public tk2dSprite RightTopCorner;
    [SerializeField]
    public tk2dSprite LeftBottomCorner;
    [SerializeField]
    public tk2dSprite RightBottomCorner;
    [SerializeField]
    public tk2dUIItem Button;
    [SerializeField]
    public tk2dSprite CloudPattern;

    public void AlignCornersToScreen()
    {
        Camera camera = CameraManager.Instance.UICamera;
        float halfScreenWidth = CameraUtil.GetCameraHalfWidth(camera);
        // Only local X is passed: minus half the screen width for the left corners and plus for
        // the right ones, with Y untouched.
        LeftTopCorner.transform.SetLocalPositionX(-halfScreenWidth);
        LeftBottomCorner.transform.SetLocalPositionX(-halfScreenWidth);
        RightTopCorner.transform.SetLocalPositionX(halfScreenWidth);
        RightBottomCorner.transform.SetLocalPositionX(halfScreenWidth);
    }
}
