/*
 * Facial expressions for Huihai and Wuzheng, each prefixed with the character name.
 */
using UnityEngine;

public enum CharacterExpressionType
{
    HuihaiCalm,
    HuihaiRage,
    HuihaiSerious,
    WuzhengConfuse,
    WuzhengRage,
    WuzhengSmile,
}
