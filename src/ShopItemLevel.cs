/*
 * Draws a level bar. It scales _levelSquare to level divided by maxLevel, measured against the
 * full sprite's X scale, and shows the full sprite only at the maximum level. If a label is
 * assigned, it also writes the level number.
 */
using UnityEngine;

public class ShopItemLevel : MonoBehaviour
{
  [SerializeField]
  public tk2dSlicedSprite _levelSquare;
  [SerializeField]
  public tk2dSlicedSprite _levelSquareFull;

  [SerializeField]
  private TextMesh _level;
  [SerializeField]
  private Vector3 _levelSquareBottomPosition;

  public void SetLevel(float level, int maxLevel)
  {
    // The ratio is clamped to 0 to 1. With level 2 and maxLevel 4 it is 0.5, so the bar's X scale
    // becomes half of the full sprite's, and its Y is fixed at 1.5.
    float percent = Mathf.Clamp01(level / maxLevel);
    _levelSquare.scale = new Vector3(percent * _levelSquareFull.scale.x, 1.5f);

    // Exact float equality is used here, so only a level equal to maxLevel shows the full sprite.
    _levelSquareFull.gameObject.SetActive(level == maxLevel);

    if (_level != null)
    {
      // The label is optional. It shows level plus one after a fixed prefix, so level 0 displays
      // 1.
      _level.text = "等级" + (level + 1);
    }
  }
}
