/*
 * A serialized chain node: a level config plus the name of the level that follows it.
 */
using Garlalor.WarriorMonk;
using System;

[Serializable]
public class FiniteLevelNode
{
    public FiniteLevelConfig Level;
    public string NextNodeName;
}
