/*
 * Lists facial expressions, three each for the Huihai and Wuzheng characters.
 */
namespace Garlalor.WarriorMonk
{
	public enum CharacterExpressionType
	{
		HuihaiCalm,
		HuihaiRage,
		HuihaiSerious,
		WuzhengConfuse,
		WuzhengRage,
		WuzhengSmile
	}
}
