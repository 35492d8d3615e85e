/*
 * Hands out one shared skill delegate per character type. The delegate is created on the first
 * request and cached in a static dictionary for as long as the process runs. Any skill flags set
 * on a delegate are therefore seen by every caller that asks for that type.
 */
using System;
using System.Collections.Generic;
using Garlalor.WarriorMonk;

/// <summary>
/// 角色工厂类
/// </summary>
public static class CharacterDelegateFactory
{
	/// <summary>
	/// 记录每种角色类型对应的代理
	/// </summary>
	private static Dictionary<CharacterType, ICharacterDelegate> _characterToDelegate = new Dictionary<CharacterType, ICharacterDelegate>();
	
	public static ICharacterDelegate Get(CharacterType characterType)
	{
		// Example: the first Get(Panda) creates a PandaDelegate and stores it, and every later
		// Get(Panda) returns that same object.
		if (!_characterToDelegate.ContainsKey(characterType))
		{
			ICharacterDelegate Delegate = Create(characterType);
			_characterToDelegate.Add(characterType, Delegate);
		}
		return _characterToDelegate[characterType];
	}

	/// <summary>
	/// 通过角色类型实例化对应的角色对象
	/// </summary>
	/// <param name="characterType"></param>
	/// <returns></returns>
	private static ICharacterDelegate Create(CharacterType characterType)
	{
		switch (characterType)
		{
			// Wuzheng and any type not listed here get the default delegate, which has no special
			// skill.
			case CharacterType.Wuzheng: 
				return new DefaultCharacterDelegate();
			case CharacterType.Wubao: 
				return new WubaoDelegate();
			case CharacterType.Wuxing: 
				return new WuxingDelegate();
			case CharacterType.Huihai: 
				return new HuihaiDelegate();
			case CharacterType.Panda: 
				return new PandaDelegate();
			default: 
				return new DefaultCharacterDelegate();
		}
	}
}
