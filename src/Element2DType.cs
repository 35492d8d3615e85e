/*
 * Kinds of 2D element: group, sprite, mesh, grid or UI item.
 */
using UnityEngine;

public enum Element2DType
{
    None,
    Group,
    Sprite,
    Mesh,
    Grid,
    UIItem,
}
