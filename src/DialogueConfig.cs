/*
 * Holds one serializable dialogue line: the speaking character, the text and the expression to
 * show.
 */
using Garlalor.WarriorMonk;
using System;

[Serializable]
public class DialogueConfig
{
    public CharacterType CharacterType;
    public string Text;
    public CharacterExpressionType CharacterExpression;
}
