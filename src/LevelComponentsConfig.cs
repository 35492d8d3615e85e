/*
 * Groups level component configs: common ones, finite-only ones, those that can spawn in gaps, and
 * two single components.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelComponentsConfig : ScriptableObject
{
    [SerializeField]
    public List<LevelComponentConfigGroup> Common;

    [SerializeField]
    public List<LevelComponentConfigGroup> FiniteOnly;

    [SerializeField]
    public List<LevelComponentConfig> AutoSpawnableInGaps;

    [SerializeField]
    public LevelComponentConfig SkyModeTrigger;

    [SerializeField]
    public LevelComponentConfig CollectableArrow;
}
