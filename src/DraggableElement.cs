/*
 * Scrolls one Element2D along a single axis inside the drag area it inherits from DraggableArea,
 * and keeps the element's position between two margins that Reset works out from the area's world
 * bounds and the element's size. The base class drives the drag through three hooks. OnDragStart
 * records the element's position, OnDrag places it at that position plus the drag delta with some
 * overscroll allowed, and OnDragEnd either flings it with a tween or eases it back inside the
 * margins. After release, the OnDragOver callbacks report how far the element sits past a margin.
 * Reset must run, through OnAwake or SetElement, before any drag or margin query.
 */
using System;
using Garlalor.Utils;
using UnityEngine;

public class DraggableElement : DraggableArea
{
    [SerializeField]
    private Element2D _element;

    private Vector2 _elementSize;
    private Transform _elementTransform;
    /// <summary>
    /// Element position captured at drag start; OnDrag adds the delta to this rather than to the
    /// current position, so the delta is taken as measured from the start of the drag.
    /// </summary>
    private Vector3 _elementPositionOnClick;

    /// <summary>
    /// Margins are allowed element positions, not area edges: horizontally x runs from _rightMargin
    /// up to _leftMargin, and vertically y runs from _topMargin up to _bottomMargin. Each pair is
    /// equal when the element fits inside the area, so it cannot scroll.
    /// </summary>
    private float _leftMargin;
    private float _rightMargin;
    private float _topMargin;
    private float _bottomMargin;

    /// <summary>
    /// Half the area size, the extra distance OnDrag lets the element go past a margin when
    /// _allowCrossBounds is set.
    /// </summary>
    private Vector2 _boundsHalfSize;

    [SerializeField]
    private float _dragSpeedFactor = 1f;
    [SerializeField]
    private float _maxDampDistance = 5f;
    [SerializeField]
    private bool _allowCrossBounds = true;

    public Element2D CurrentElement
    {
        get { return _element; }
    }

    public Action<float> OnDragOverLeftMargin
    {
        get;
        set;
    }

    public Action<float> OnDragOverRightMergin
    {
        get;
        set;
    }

    public Action<float> OnDragOverTopMargin
    {
        get;
        set;
    }

    public Action<float> OnDragOverBottomMargin
    {
        get;
        set;
    }

    /// <summary>
    /// Horizontally this is _leftMargin minus x, so a left margin of 0 and x of -2 give 2. Setting
    /// clamps the resulting position into the margin range, so no value can move the element past
    /// an edge.
    /// </summary>
    public float ElementOffset
    {
        get
        {
            return _isHorizontalMode ? _leftMargin - _elementTransform.position.x : _elementTransform.position.y - _topMargin;
        }
        set
        {
            if (_isHorizontalMode)
            {
                float v = _leftMargin - value;
                _elementTransform.SetPositionX(Mathf.Clamp(v, _rightMargin, _leftMargin));
            }
            else
            {
                float v = _topMargin + value;
                _elementTransform.SetPositionY(Mathf.Clamp(v, _topMargin, _bottomMargin));
            }
        }
    }

    /// <summary>
    /// Ignores null. Rejects the component's own transform with a logged error and keeps the
    /// previous element. Otherwise Reset snaps the new element to its start position.
    /// </summary>
    public void SetElement(Element2D element)
    {
        if (element == null)
        {
            return;
        }
        if (element.transform == transform)
        {
            Debug.LogError("Element couldn't be self!!!");
            return;
        }
        _element = element;
        Reset();
    }

    /// <summary>
    /// The comparisons are inclusive, so an element resting exactly on a margin counts as over it,
    /// as does one that fits entirely and therefore sits on both margins.
    /// </summary>
    public bool IsOverLeftMargin()
    {
        return _elementTransform.position.x >= _leftMargin;
    }

    public bool IsOverRightMargin()
    {
        return _elementTransform.position.x <= _rightMargin;
    }

    public bool IsOverBottomMargin()
    {
        return _elementTransform.position.y >= _bottomMargin;
    }

    public bool IsOverTopMargin()
    {
        return _elementTransform.position.y <= _topMargin;
    }

    /// <summary>
    /// Requires _element to be set. Horizontal example: bounds x from 0 to 4 and element width 10
    /// give a left margin of 0 and a right margin of 4 - 10 = -6, so x scrolls from 0 down to -6.
    /// </summary>
    public void Reset()
    {
        _elementTransform = _element.transform;
        _elementSize = _element.Max - _element.Min;

        UpdateWorldBounds();

        _leftMargin = _worldBoundsMin.x;
        if (BoundsSize.x <= _elementSize.x)
        {
            _rightMargin = _worldBoundsMax.x - _elementSize.x;
        }
        else
        {
            _rightMargin = _leftMargin;
        }
        _topMargin = _worldBoundsMax.y;
        if (BoundsSize.y <= _elementSize.y)
        {
            _bottomMargin = _worldBoundsMin.y + _elementSize.y;
        }
        else
        {
            _bottomMargin = _topMargin;
        }

        _boundsHalfSize = BoundsSize / 2f;

        // Puts the element at its start corner and cancels running tweens, so no tween carries it
        // to a position computed from the old margins.
        _elementTransform.SetPositionX(_leftMargin);
        _elementTransform.SetPositionY(_topMargin);
        Go.killAllTweensWithTarget(_elementTransform);
    }

    /// <summary>
    /// Recomputes the margins but keeps the current coordinate along the drag axis, clamped into
    /// the new range; with no element transform yet, it behaves as a plain Reset.
    /// </summary>
    public void ResetAndStayStill()
    {
        bool hasElement = _elementTransform != null;
        if (hasElement)
        {
            float originalOffset = _isHorizontalMode ? _elementTransform.position.x : _elementTransform.position.y;
            Reset();
            if (_isHorizontalMode)
            {
                _elementTransform.SetPositionX(Mathf.Clamp(originalOffset, _rightMargin, _leftMargin));
            }
            else
            {
                _elementTransform.SetPositionY(Mathf.Clamp(originalOffset, _topMargin, _bottomMargin));
            }
        }
        else
        {
            Reset();
        }
    }

    /// <summary>
    /// Scrolls to the far end: the right margin horizontally, the bottom margin vertically.
    /// </summary>
    public void ResetAndJumpToEnd()
    {
        Reset();
        if (_isHorizontalMode)
        {
            _elementTransform.SetPositionX(_rightMargin);
        }
        else
        {
            _elementTransform.SetPositionY(_bottomMargin);
        }
    }

    protected override void OnDragStart()
    {
        // Stopping tweens here lets a new drag catch a flung or bouncing element where it is.
        _elementPositionOnClick = _elementTransform.position;
        Go.killAllTweensWithTarget(_elementTransform);
    }

    /// <summary>
    /// Any nonzero speed counts as a fling; only an exact zero takes the ease-back path. The margin
    /// callbacks run in both cases, after any tween has been started.
    /// </summary>
    protected override void OnDragEnd(float dragSpeed, float delta)
    {
        if (Mathf.Abs(dragSpeed) > 0)
        {
            OnDragEndWithSpeed(dragSpeed);
        }
        else
        {
            OnDragEndWithoutSpeed();
        }

        CheckToTriggerOverMarginEvent();
    }

    private void OnDragEndWithSpeed(float dragSpeed)
    {
        // Example: speed 12 with factor 1 and _maxDampDistance 5 moves 5 units. The target is then
        // clamped to the margins, so a fling that starts in overscroll also brings the element
        // back inside.
        float distance = dragSpeed * _dragSpeedFactor;

        distance = Mathf.Clamp(distance, -_maxDampDistance, _maxDampDistance);

        Vector3 targetPosition = GetTargetPosition(_elementTransform.position, distance);

        if (_isHorizontalMode)
        {
            targetPosition.x = Mathf.Clamp(targetPosition.x, _rightMargin, _leftMargin);
        }
        else
        {
            targetPosition.y = Mathf.Clamp(targetPosition.y, _topMargin, _bottomMargin);
        }

        _elementTransform.positionTo(0.5f, targetPosition);
    }

    private void OnDragEndWithoutSpeed()
    {
        // Without speed, the element moves only if it is on or past a margin, easing back to that
        // margin in 0.3 seconds; inside the margins it stays put.
        if (_isHorizontalMode)
        {
            if (IsOverLeftMargin())
            {
                _elementTransform.positionTo(0.3f, new Vector3(_leftMargin, _elementTransform.position.y, _elementTransform.position.z));
            }
            else if (IsOverRightMargin())
            {
                _elementTransform.positionTo(0.3f, new Vector3(_rightMargin, _elementTransform.position.y, _elementTransform.position.z));
            }
        }
        else
        {
            if (IsOverBottomMargin())
            {
                _elementTransform.positionTo(0.3f, new Vector3(_elementTransform.position.x, _bottomMargin, _elementTransform.position.z));
            }
            else if (IsOverTopMargin())
            {
                _elementTransform.positionTo(0.3f, new Vector3(_elementTransform.position.x, _topMargin, _elementTransform.position.z));
            }
        }
    }

    /// <summary>
    /// Left is checked before right and bottom before top, so when both margins are equal only the
    /// first one fires. The argument is the distance past the margin, which is zero when the
    /// element rests on it.
    /// </summary>
    private void CheckToTriggerOverMarginEvent()
    {
        if (_isHorizontalMode)
        {
            if (IsOverLeftMargin())
            {
                if (OnDragOverLeftMargin != null)
                {
                    OnDragOverLeftMargin(Mathf.Abs(_elementTransform.position.x - _leftMargin));
                }
            }
            else if (IsOverRightMargin() && OnDragOverRightMergin != null)
            {
                OnDragOverRightMergin(Mathf.Abs(_elementTransform.position.x - _rightMargin));
            }
        }
        else
        {
            if (IsOverBottomMargin())
            {
                if (OnDragOverBottomMargin != null)
                {
                    OnDragOverBottomMargin(Mathf.Abs(_elementTransform.position.y - _bottomMargin));
                }
            }
            else if (IsOverTopMargin() && OnDragOverTopMargin != null)
            {
                OnDragOverTopMargin(Mathf.Abs(_elementTransform.position.y - _topMargin));
            }
        }
    }

    protected override void OnDrag(float delta)
    {
        Vector3 position = GetTargetPosition(_elementPositionOnClick, delta);

        if (_isHorizontalMode)
        {
            // With overscroll allowed, a left margin of 0 and an area 4 wide let x reach 2 before
            // the clamp stops it; the release then pulls it back.
            position.x = Mathf.Clamp(position.x,
                                     _allowCrossBounds ? _rightMargin - _boundsHalfSize.x : _rightMargin,
                                     _allowCrossBounds ? _leftMargin + _boundsHalfSize.x : _leftMargin);
        }
        else
        {
            position.y = Mathf.Clamp(position.y,
                                     _allowCrossBounds ? _topMargin - _boundsHalfSize.y : _topMargin,
                                     _allowCrossBounds ? _bottomMargin + _boundsHalfSize.y : _bottomMargin);
        }

        _elementTransform.position = position;
    }

    /// <summary>
    /// Without an element assigned in the inspector, SetElement must be called before any drag.
    /// </summary>
    protected override void OnAwake()
    {
        if (_element != null)
        {
            Reset();
        }
    }

    private Vector3 GetTargetPosition(Vector3 originalPosition, float deltaDistance)
    {
        return _isHorizontalMode ? (originalPosition + deltaDistance * Vector3.right) : (originalPosition + deltaDistance * Vector3.up);
    }
}
