/*
 * Computes a group's bounding box as the union of its children's boxes, each shifted by the
 * child's local position. Every child is rebuilt first so its box is current. A null or empty
 * child list gives a zero box, and null entries are skipped. IterativeCall passes only the direct
 * children, not deeper descendants, to the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GroupLevelComponentConfig : LevelComponentConfig
{
    public List<LevelComponentConfig> Subcomponents;

    public override void IterativeCall(Action<LevelComponentConfig> call)
    {
        foreach (var component in Subcomponents)
        {
            call(component);
        }
    }

    protected override void RebuildMore()
    {
        Type = Garlalor.WarriorMonk.LevelComponentType.Group;

        if (Subcomponents == null || Subcomponents.Count == 0)
        {
            Min = Vector2.zero;
            Max = Vector2.zero;
        }
        else
        {
            // Starting at the infinities lets the first child set every bound. For example,
            // children spanning x -1 to 2 at local x 0 and x 0 to 3 at local x 5 give a group
            // spanning -1 to 8.
            Min = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
            Max = new Vector2(float.NegativeInfinity, float.NegativeInfinity);
            foreach (var subcomponent in Subcomponents)
            {
                if (subcomponent == null)
                {
                    continue;
                }
                subcomponent.Rebuild(this);

                var subMin = subcomponent.Min + new Vector2(subcomponent.transform.localPosition.x, subcomponent.transform.localPosition.y);
                var subMax = subcomponent.Max + new Vector2(subcomponent.transform.localPosition.x, subcomponent.transform.localPosition.y);

                if (subMin.x < Min.x)
                {
                    Min.x = subMin.x;
                }

                if (subMin.y < Min.y)
                {
                    Min.y = subMin.y;
                }

                if (subMax.x > Max.x)
                {
                    Max.x = subMax.x;
                }

                if (subMax.y > Max.y)
                {
                    Max.y = subMax.y;
                }
            }

            if (float.IsPositiveInfinity(Min.x))
            {
                Min = Vector2.zero;
                Max = Vector2.zero;
            }
        }
    }
}
