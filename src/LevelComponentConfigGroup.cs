/*
 * Indexes a list of piece configs by id and by difficulty, rebuilding both maps on Awake or
 * whenever RefreshDictionaries is called. The id map is filled first and the difficulty map is
 * derived from it, so the two refresh calls must run in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using Garlalor.WarriorMonk;

public class LevelComponentConfigGroup : MonoBehaviour {
    public List<LevelComponentConfig> Group;
    private Dictionary<string, LevelComponentConfig> _idToLevelComponents;
    private Dictionary<LevelDifficulty, List<LevelComponentConfig>> _difficultyToComponents;

    public void RefreshDictionaries() {
        if (_idToLevelComponents == null) {
            _idToLevelComponents = new Dictionary<string, LevelComponentConfig>();
        }

        if (_difficultyToComponents == null) {
            _difficultyToComponents = new Dictionary<LevelDifficulty, List<LevelComponentConfig>>();
        }

        RefreshLevelComponents();
        RefreshDifficultyMap();
    }

    /// <summary>
    /// Works only after RefreshDictionaries has run, because the id map is created there.
    /// </summary>
    public bool TryGetLevelComponent(string id, out LevelComponentConfig levelComponent) {
        return _idToLevelComponents.TryGetValue(id, out levelComponent);
    }

    private void Awake() {
        RefreshDictionaries();
    }

    private void RefreshLevelComponents() {
        _idToLevelComponents.Clear();

        if (Group == null) {
            return;
        }

        foreach (LevelComponentConfig component in Group) {
            // Dictionary.Add throws on a duplicate id, which stops the refresh partway through,
            // and a null entry in Group throws when its ID is read.
            _idToLevelComponents.Add(component.ID, component);
        }
    }

    private void RefreshDifficultyMap() {
        _difficultyToComponents.Clear();

        foreach (LevelComponentConfig component in _idToLevelComponents.Values) {
            // Lists are created on first use per difficulty, so a difficulty with no pieces has no
            // key at all.
            if (!_difficultyToComponents.ContainsKey(component.Difficulty)) {
                _difficultyToComponents[component.Difficulty] = new List<LevelComponentConfig>();
            }

            _difficultyToComponents[component.Difficulty].Add(component);
        }
    }
}
