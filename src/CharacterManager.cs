/*
 * Holds the selectable characters and their costumes, loaded from a CharacterConfigs resource, and
 * tracks which character and costume are active. OnAwake indexes the configs by character type and
 * by costume type. Every lookup and setter reads those maps, so they need OnAwake to have run.
 * SetCharacter must come before SetCharacterCostume, because the costume is checked against the
 * current character. Both setters load the matching prefab or material from Resources, persist the
 * choice through PlayerPreservation and raise static events that other code subscribes to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Garlalor.ExtensionMethods;
using Garlalor.WarriorMonk;
using UnityEngine;

public class CharacterManager : MonoSingleton<CharacterManager>
{
    /// <summary>
    /// Static events shared by all callers; each is invoked only after a null check, so having no
    /// subscribers is harmless.
    /// </summary>
    public static Action OnCharacterChange;
    public static Action OnCostumeChange;
    public static Action OnWinterCostumeChange;

    private CharacterConfigs _characterConfigs;

    private Dictionary<CharacterType, CharacterConfig> _typeToCharacterMap;
    private Dictionary<CostumeType, CostumeConfig> _typeToCostumeMap;
    /// <summary>
    /// Maps each costume type to the first character whose costume list contains it.
    /// </summary>
    private Dictionary<CostumeType, CharacterConfig> _costumeTypeToCharacter;

    private CharacterConfig _currentCharacter;
    private CostumeConfig _currentCostume;

    public GameObject CurrentCharacterPrefab { get; private set; }
    public Material CurrentCharacterMaterial { get; private set; }

    /// <summary>
    /// Resources folder that holds the configs asset, the character prefabs and the costume
    /// materials.
    /// </summary>
    private readonly string CharacterConfigsDirectoryPath = "Characters";
    private readonly string CharacterConfigsAssetName = "CharacterConfigs";

    public static readonly CharacterType DefaultCharacterType = CharacterType.Wuzheng;

    public ReadOnlyCollection<CharacterConfig> Characters
    {
        get
        {
            // A read-only view over the asset's list, so changes made to the list itself show
            // through it.
            return _characterConfigs.Content.AsReadOnly();
        }
    }

    public CharacterConfig CurrentCharacter
    {
        get
        {
            return _currentCharacter;
        }
    }

    public CostumeConfig CurrentCostume
    {
        get
        {
            return _currentCostume;
        }
    }

    public CharacterConfig GetCharacterByType(CharacterType characterType)
    {
        // Uses the dictionary indexer, so an unknown type throws KeyNotFoundException instead of
        // returning null, unlike GetCharacterThatCostumeBelongsTo.
        return _typeToCharacterMap[characterType];
    }

    public CostumeType GetDefaultCostumeType(CharacterType characterType)
    {
        return _typeToCharacterMap[characterType].DefaultCostumeType;
    }

    public CharacterConfig GetCharacterThatCostumeBelongsTo(CostumeType costumeType)
    {
        CharacterConfig characterConfig;
        // TryGetValue leaves characterConfig null when the costume is not indexed, so callers get
        // null rather than an exception.
        _costumeTypeToCharacter.TryGetValue(costumeType, out characterConfig);
        return characterConfig;
    }

    public bool IsDefaultCostume(CostumeType costumeType)
    {
        var characterConfig = GetCharacterThatCostumeBelongsTo(costumeType);
        if (characterConfig != null)
        {
            return costumeType == characterConfig.DefaultCostumeType;
        }
        return false;
    }

    public void SetCharacter(CharacterType characterType)
    {
        if (_typeToCharacterMap.ContainsKey(characterType))
        {
            Debug.Log("set character to [" + characterType + "]");
            _currentCharacter = _typeToCharacterMap[characterType];
            // Loads Characters/<PrefabName>; if that resource is missing, Resources.Load returns
            // null and the property becomes null.
            CurrentCharacterPrefab = Resources.Load(CharacterConfigsDirectoryPath + "/" + _currentCharacter.PrefabName, typeof(GameObject)) as GameObject;

            // Saving and OnCharacterChange happen only when the persisted type differs, so
            // re-selecting the stored character just reloads the prefab without raising the event.
            if (PlayerPreservation.CurrentActiveCharacterType != _currentCharacter.Type)
            {
                PlayerPreservation.CurrentActiveCharacterType = _currentCharacter.Type;
                PlayerPreservation.Save();

                if (OnCharacterChange != null)
                {
                    OnCharacterChange();
                }
            }
        }
        else
        {
            Debug.LogError("set character to [" + characterType + "] failed.");
        }
    }

    public void SetCharacterCostume(CostumeType costumeType)
    {
        CostumeConfig costumeConfig;
        // Fails with only an error log if no character is set yet or the costume type was not
        // indexed in OnAwake.
        if (_currentCharacter != null && TryGetCostume(costumeType, out costumeConfig))
        {
            if (!DoesCharacterHaveCostume(_currentCharacter, costumeConfig))
            {
                Debug.LogError(string.Format("character [{0}] doesn't have a costume called [{1}]", _currentCharacter.Type, costumeType));
                // A costume from another character falls back to the current character's default.
                // For example, asking a character with costumes A (default) and B for C selects A.
                // The default is read with the indexer, so it must be present in the costume map.
                costumeType = _currentCharacter.DefaultCostumeType;
                costumeConfig = _typeToCostumeMap[_currentCharacter.DefaultCostumeType];
            }
            _currentCostume = costumeConfig;

            Debug.Log("set character costume to [" + costumeType + "]");
            // Loads Characters/<MaterialName>; the as-cast gives null when nothing loads or the
            // asset is not a Material.
            CurrentCharacterMaterial = Resources.Load(CharacterConfigsDirectoryPath + "/" + costumeConfig.MaterialName) as Material;

            // Each character keeps its own saved costume, keyed by character type, and it is
            // written only when it changes.
            if (costumeType != PlayerPreservation.GetCurrentActiveCostumeType(_currentCharacter.Type))
            {
                PlayerPreservation.SetCurrentActiveCostumeType(costumeType, _currentCharacter.Type);
                PlayerPreservation.Save();
            }

            // Unlike OnCharacterChange, this event fires on every successful call, even when the
            // costume was already active.
            if (OnCostumeChange != null)
            {
                OnCostumeChange();
            }
        }
        else
        {
            Debug.LogError("set costume to [" + costumeType + "] failed.");
        }
    }

    public void UpdateWinterCostume()
    {
        // Only relays the event; no state in this class changes.
        if (OnWinterCostumeChange != null)
        {
            OnWinterCostumeChange();
        }
    }

    public bool DoesCharacterHaveCostume(CharacterConfig character, CostumeConfig costume)
    {
        // Checks membership with the list's Contains on the config object itself, not by comparing
        // costume types.
        return character.Costumes.Contains(costume);
    }

    public bool TryGetCostume(CostumeType costumeType, out CostumeConfig costume)
    {
        return _typeToCostumeMap.TryGetValue(costumeType, out costume);
    }

    public List<CharacterConfig> GetLockedCharacters()
    {
        List<CharacterConfig> lockedCharacters = new List<CharacterConfig>();

        // Results follow dictionary enumeration order, not the order of entries in the config
        // asset.
        foreach (var character in _typeToCharacterMap.Values)
        {
            if (!PlayerPreservation.IsCharacterPurchased(character.Type))
            {
                lockedCharacters.Add(character);
            }
        }
        
        return lockedCharacters;
    }

    public List<CostumeConfig> GetLockedCostumes()
    {
        List<CostumeConfig> lockedCostumes = new List<CostumeConfig>();

        foreach (var costume in _typeToCostumeMap.Values)
        {
            if (!PlayerPreservation.IsCostumePurchased(costume.Type))
            {
                lockedCostumes.Add(costume);
            }
        }

        return lockedCostumes;
    }

    protected override void OnAwake()
    {
        // Everything below depends on this asset loading; the as-cast gives null when it is
        // missing or of another type.
        _characterConfigs = Resources.Load(CharacterConfigsDirectoryPath + "/" + CharacterConfigsAssetName) as CharacterConfigs;

        _typeToCharacterMap = new Dictionary<CharacterType, CharacterConfig>();
        foreach (var character in _characterConfigs.Content)
        {
            // Indexer assignment means that when two configs share a type, the later one replaces
            // the earlier without error.
            _typeToCharacterMap[character.Type] = character;
        }

        _typeToCostumeMap = new Dictionary<CostumeType, CostumeConfig>();
        _costumeTypeToCharacter = new Dictionary<CostumeType, CharacterConfig>();
        foreach (CharacterConfig characterInitializer in _characterConfigs.Content)
        {
            foreach (CostumeConfig costumeInitializer in characterInitializer.Costumes)
            {
                // The first listing wins: a costume type found under several characters is stored
                // once and credited to the first character, so the Add below never meets a
                // duplicate key.
                if (!_typeToCostumeMap.ContainsKey(costumeInitializer.Type))
                {
                    _typeToCostumeMap[costumeInitializer.Type] = costumeInitializer;
                    _costumeTypeToCharacter.Add(costumeInitializer.Type, characterInitializer);
                }
            }
        }
    }
}
