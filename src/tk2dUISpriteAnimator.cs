/*
 * Advances sprite animation each LateUpdate by tk2dUITime.deltaTime rather than by scaled game
 * time.
 */
using UnityEngine;

/// <summary>
/// Frame independent sprite animation for 2d toolkit ui.
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{
    public override void LateUpdate()
    {
        UpdateAnimation(tk2dUITime.deltaTime);
    }
}
