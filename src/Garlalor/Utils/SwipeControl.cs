/*
 * Pages a row of elements along one axis. Reset lays the elements out evenly, _anchorDistance
 * apart, and builds one anchor per element: the position this transform takes for that page.
 * Dragging moves the transform freely from where the drag started. On release it tweens to an
 * anchor chosen from the release speed or the nearest position, and OnAnchorChange reports the new
 * index. Only ForceToAnchor and AnimToAnchor change _curAnchorIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garlalor.Utils
{
    public class SwipeControl : DraggableArea
    {
        [SerializeField]
        private float _anchorDistance;
        [SerializeField]
        private List<Transform> _elements;
        /// <summary>
        /// Transform positions per page, built by Reset; index i matches _elements[i].
        /// </summary>
        private List<Vector3> _anchors;

        public event Action<int> OnAnchorChange;
        private static float AnimTime = 0.3f;

        private Transform _transform;
        public Transform Transform
        {
            get { return _transform; }
        }

        private int _curAnchorIndex;
        private Vector3 _transformPositionOnClick;
        private GoTween _moveAnim;

        [SerializeField]
        private float _dragSpeedFactor = 1f;

        /// <summary>
        /// Jumps without a tween or OnAnchorChange and leaves running tweens alone; out-of-range
        /// indices are ignored.
        /// </summary>
        public void ForceToAnchor(int anchorIndex)
        {
            if (IsValidAnchorIndex(anchorIndex))
            {
                _transform.position = _anchors[anchorIndex];
                _curAnchorIndex = anchorIndex;
            }
        }

        /// <summary>
        /// On the last page the next index is out of range and nothing happens; PrevAnchor does the
        /// same on the first page.
        /// </summary>
        public void NextAnchor(float time)
        {
            AnimToAnchor(_curAnchorIndex + 1, time);
        }

        public void PrevAnchor(float time)
        {
            AnimToAnchor(_curAnchorIndex - 1, time);
        }

        /// <summary>
        /// The index and event change before the tween starts, even when the index equals the
        /// current one.
        /// </summary>
        public void AnimToAnchor(int anchorIndex, float time)
        {
            if (IsValidAnchorIndex(anchorIndex))
            {
                _curAnchorIndex = anchorIndex;
                if (OnAnchorChange != null)
                {
                    OnAnchorChange(_curAnchorIndex);
                }
                _moveAnim = transform.positionTo(time, _anchors[anchorIndex]);
            }
        }

        protected override void OnDragStart()
        {
            _transformPositionOnClick = _transform.position;
            StopMoveAnim();
        }

        protected override void OnDragEnd(float dragSpeed, float delta)
        {
            if (Mathf.Abs(dragSpeed) > 0)
            {
                float distance = dragSpeed * _dragSpeedFactor;

                // A fling is capped at one and a half pages, and the index is then clamped to the
                // pages next to the current one, so one release moves at most one page.
                distance = Mathf.Clamp(distance, -_anchorDistance * 1.5f, _anchorDistance * 1.5f);

                int index = GetClosestAnchorIndex(
                    GetTargetPosition(_transform.position, distance));

                index = Mathf.Clamp(index, _curAnchorIndex - 1, _curAnchorIndex + 1);

                AnimToAnchor(index, AnimTime);
            }
            else
            {
                // Zero speed snaps to the page nearest the current position, which may be several
                // pages away after a long drag.
                AnimToAnchor(GetClosestAnchorIndex(_transform.position), AnimTime);
            }
        }

        protected override void OnDrag(float delta)
        {
            // No clamp here: the drag can pull the row past either end, and release brings it back
            // to an anchor.
            _transform.position = GetTargetPosition(_transformPositionOnClick, delta);
        }

        private Vector3 GetTargetPosition(Vector3 originalPosition, float deltaDistance)
        {
            return _isHorizontalMode ? (originalPosition + deltaDistance * Vector3.right) : (originalPosition + deltaDistance * Vector3.up);
        }

        protected override void OnAwake()
        {
            _anchors = new List<Vector3>();
            _transform = transform;

            Reset();
        }

        /// <summary>
        /// Kills every tween on the transform, but only once a move tween has been started.
        /// </summary>
        private void StopMoveAnim()
        {
            if (_moveAnim != null)
            {
                Go.killAllTweensWithTarget(transform);
            }
        }

        private void Reset()
        {
            // With no elements set in the inspector, the direct children become the pages, in
            // child order.
            if (_elements.Count == 0)
            {
                for (int i = 0; i < _transform.childCount; i++)
                {
                    _elements.Add(_transform.GetChild(i));
                }
            }

            _anchors.Clear();
            for (int i = 0; i < _elements.Count; i++)
            {
                // Elements step forward by _anchorDistance per index while anchors step back by
                // the same amount, so moving one anchor shifts the row by exactly one element.
                // Both build a Vector3 from two components, which sets z to 0.
                _elements[i].position = GetElementPosition(i);
                _anchors.Add(GetAnchorPosition(i));
            }

            if (_anchors.Count > 0)
            {
                ForceToAnchor(0);
            }
        }

        private Vector3 GetElementPosition(int index)
        {
            return _isHorizontalMode ?
                                    new Vector3(_anchorDistance * index, _elements[index].position.y) :
                                    new Vector3(_elements[index].position.x, _anchorDistance * index);
        }

        private Vector3 GetAnchorPosition(int index)
        {
           return _isHorizontalMode ?
                                    new Vector3(-_anchorDistance * index, 0) :
                                    new Vector3(0, -_anchorDistance * index);
        }

        private bool IsValidAnchorIndex(int anchorIndex)
        {
            return anchorIndex >= 0 && anchorIndex < _elements.Count;
        }

        /// <summary>
        /// Needs at least one anchor. Example with distance 10 and anchor 0 at x 0: x -14 gives
        /// ceil(1.4 + 0.5) - 1 = 1, and x -16 gives ceil(2.1) - 1 = 2. At exactly x -15 the result
        /// is 1, so a position halfway between pages rounds to the lower index.
        /// </summary>
        private int GetClosestAnchorIndex(Vector3 position)
        {
            if (_isHorizontalMode)
            {
                if (position.x > _anchors[0].x)
                {
                    return 0;
                }
                else if (position.x < _anchors[_anchors.Count - 1].x)
                {
                    return _elements.Count - 1;
                }
                else
                {
                    return Mathf.CeilToInt((_anchors[0].x - position.x) / _anchorDistance + 0.5f) - 1;
                }
            }
            else
            {
                if (position.y > _anchors[0].y)
                {
                    return 0;
                }
                else if (position.y < _anchors[_anchors.Count - 1].y)
                {
                    return _elements.Count - 1;
                }
                else
                {
                    return Mathf.CeilToInt((_anchors[0].y - position.y) / _anchorDistance + 0.5f) - 1;
                }
            }
        }
    }
}
