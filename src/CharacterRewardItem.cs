/*
 * Character unlock reward. config.Subtype holds a CharacterType member name, which each method
 * parses. The description is that character's Name from CharacterManager, and granting marks the
 * character purchased and saves. There is no count text, and rewardNumber is not read.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class CharacterRewardItem : IRewardDelegate
{
    #region Constructor
    public CharacterRewardItem()
    {

    }
    #endregion

    #region Public Methods
    public string GetNumberText(RewardConfig config, int rewardNumber)
    {
        return string.Empty;
    }

    public string GetDescription(RewardConfig config, int rewardNumber)
    {
        // Enum.Parse throws if Subtype is null or is not a CharacterType member name; the match is
        // case-sensitive.
        CharacterType type = (CharacterType)System.Enum.Parse(typeof(CharacterType), config.Subtype);
        return CharacterManager.Instance.GetCharacterByType(type).Name;
    }

    public void RewardPlayer(RewardConfig config, int rewardNumber)
    {
        CharacterType type = (CharacterType)System.Enum.Parse(typeof(CharacterType), config.Subtype);
        PlayerPreservation.SetCharacterPurchased(type);
        PlayerPreservation.Save();
    }
    #endregion
}
