/*
 * Runs top-level Anim objects each frame for callers. StartAnim only queues an entry. The next
 * Update moves queued entries into the running list, starts them and updates the running ones. It
 * then drops any entry whose animation stopped, whose attached object was destroyed, or that has
 * since joined a group. Removals are collected during the loop and applied after it, so
 * _allAnimInfos isn't changed while being iterated.
 */
using System.Collections.Generic;
using Garlalor.Utils;
using Garlalor.Utils.Animation;
using UnityEngine;

public class AnimManager : AutoMonoSingleton<AnimManager>
{
    #region Member Classes

    private class AnimInfo
    {
        public Anim Anim;

        /// <summary>
        /// Kept as its own flag because a destroyed Unity object compares equal to null, so null
        /// alone can't tell "never attached" from "attached and destroyed".
        /// </summary>
        public bool IsWithAttachedObject;

        public Object AttachedObject;
    }

    #endregion

    #region Fields

    private List<AnimInfo> _toBeAddedAnimInfos;

    private List<AnimInfo> _toBeRemovedAnimInfos;

    private List<AnimInfo> _allAnimInfos;

    private HashSet<Anim> _curActiveAnims;

    #endregion

    #region Public methods

    public void StartAnim(Anim anim)
    {
        StartAnim(anim, false, null);
    }

    public void StartAnim(Anim anim, Object attachedObject)
    {
        StartAnim(anim, attachedObject != null, attachedObject);
    }

    private void StartAnim(Anim anim, bool isWithAttachedObject, Object attachedObject)
    {
        // Animations inside a group are driven by their group, so they are refused here; Add
        // returning false means the same instance is already queued or running.
        if (anim.Parent != null || !_curActiveAnims.Add(anim))
        {
            return;
        }

        _toBeAddedAnimInfos.Add(new AnimInfo { Anim = anim, IsWithAttachedObject = isWithAttachedObject, AttachedObject = attachedObject });
    }

    #endregion

    #region Event methods

    private void Awake()
    {
        _curActiveAnims = new HashSet<Anim>();
        _toBeAddedAnimInfos = new List<AnimInfo>();
        _toBeRemovedAnimInfos = new List<AnimInfo>();
        _allAnimInfos = new List<AnimInfo>();
    }

    private void Update()
    {
        foreach (var info in _toBeAddedAnimInfos)
        {
            _allAnimInfos.Add(info);
            info.Anim.Start();
        }
        _toBeAddedAnimInfos.Clear();

        foreach (var info in _allAnimInfos)
        {
            var anim = info.Anim;

            if ((info.IsWithAttachedObject && info.AttachedObject == null) || !anim.IsAnimating || anim.Parent != null)
            {
                _toBeRemovedAnimInfos.Add(info);
                continue;
            }

            anim.Update();
        }

        foreach (var info in _toBeRemovedAnimInfos)
        {
            _allAnimInfos.Remove(info);
            _curActiveAnims.Remove(info.Anim);
        }
        _toBeRemovedAnimInfos.Clear();
    }

    #endregion
}
