/*
 * Maps a character type to a newly created skill delegate; Wuzheng and any unlisted type both get
 * the default delegate, which has no special skill.
 */
using Garlalor.WarriorMonk;

public static class CharacterSkillDelegateFactory
{
	public static ICharacterSkillDelegate Create(CharacterType characterType)
	{
		switch (characterType)
		{
			case CharacterType.Wuzheng:
				return new DefaultSkillDelegate();
			case CharacterType.Wubao:
				return new WubaoSkillDelegate();
			case CharacterType.Wuxing:
				return new WuxingSkillDelegate();
			case CharacterType.Huihai:
				return new HuiHaiSkillDelegate();
			case CharacterType.Panda:
				return new PandaSkillDelegate();
			default:
				return new DefaultSkillDelegate();
		}
	}
}
