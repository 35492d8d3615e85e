/*
 * Shows a level as two rows of icons: the first maxLevel gray icons mark the reachable levels, the
 * first level coloured icons light up, and all others are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelHud : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> _levelIcons;

    [SerializeField]
    private List<GameObject> _levelGrayIcons;

    public void SetLevel(int level, int maxLevel)
    {
        if (maxLevel > _levelGrayIcons.Count)
        {
            Debug.LogError("HealthHud only supports maximumly [" + _levelGrayIcons.Count + "] icons.");
            maxLevel = _levelGrayIcons.Count;
        }
        // Both values end up in range: with five gray icons, SetLevel(3, 7) logs an error and
        // shows five gray and three coloured icons, and negative values become zero.
        maxLevel = Mathf.Clamp(maxLevel, 0, _levelGrayIcons.Count);
        level = Mathf.Clamp(level, 0, maxLevel);

        for(int i = 0; i < maxLevel; ++i)
        {
            _levelGrayIcons[i].SetActive(true);
        }
        for(int i = maxLevel; i < _levelGrayIcons.Count; ++i)
        {
            _levelGrayIcons[i].SetActive(false);
        }
        for(int i = 0; i < level; ++i)
        {
            _levelIcons[i].SetActive(true);
        }
        for(int i = level; i < _levelIcons.Count; ++i)
        {
            _levelIcons[i].SetActive(false);
        }
    }
}
