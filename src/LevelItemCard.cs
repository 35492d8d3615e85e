/*
 * Drives one level card through write-only properties, each showing or hiding its own child
 * objects, and forwards taps on the card's tk2dUIItem to OnLevelClicked.
 */
using GameKit.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelItemCard : MonoBehaviour
{
    #region serialized fields
    [SerializeField]
    private TextMesh _title;

    [SerializeField]
    private tk2dSprite _icon;

    [SerializeField]
    private GameObject _starsGroup;

    [SerializeField]
    private List<tk2dSprite> _stars;

    [SerializeField]
    private TextMesh _index;

    [SerializeField]
    private Color _indexColor;

    [SerializeField]
    private tk2dSprite _lock;

    [SerializeField]
    private GameObject _finished;

    [SerializeField]
    private tk2dSprite _underConstruction;

    [SerializeField]
    private TextMesh _comingSoon;

    [SerializeField]
    private tk2dSprite _ribbon;

    [SerializeField]
    private TextMesh _ribbonText;

    [SerializeField]
    private Color[] _starColors;
    [SerializeField]
    private GameObject _distanceToUnlock;

    [SerializeField]
    private TextMesh _distanceToUnlockText;

    [SerializeField]
    private GameObject _coinsToPlay;

    [SerializeField]
    private TextMesh _coinsToPlayText;
    #endregion

    #region public members
    public Action OnLevelClicked { get; set; }

    /// <summary>
    /// Locked shows the lock and the unlock distance and hides the coin cost; unlocked does the
    /// reverse.
    /// </summary>
    public bool IsLocked
    {
        set
        {
            _lock.gameObject.SetActive(value);
            _distanceToUnlock.gameObject.SetActive(value);

            _coinsToPlay.gameObject.SetActive(!value);
        }
    }

    /// <summary>
    /// A null or empty name keeps the sprite currently shown.
    /// </summary>
    public string IconSpriteName
    {
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                _icon.SetSprite(value);
            }
        }
    }

    public string Title
    {
        set
        {
            // The value is a key passed to LocalizedStrings.Get, not the text shown.
            _title.text = LocalizedStrings.Get(value);
        }
    }

    /// <summary>
    /// With value 2 and three star colours, stars 0 and 1 show, the rest hide, and the ribbon takes
    /// _starColors[1]. A value of 0, or one beyond the colour array, leaves the ribbon white.
    /// </summary>
    public int LevelStarCount
    {
        set
        {
            for (int i = 0; i < value && i < _stars.Count; ++i)
            {
                _stars[i].gameObject.SetActive(true);
            }
            for (int i = value; i < _stars.Count; ++i)
            {
                _stars[i].gameObject.SetActive(false);
            }

            if (value > 0 && value <= _starColors.Length)
            {
                _ribbon.color = _starColors[value - 1];
            }
            else
            {
                _ribbon.color = Color.white;
            }
        }
    }

    public int DistanceToUnlock
    {
        set
        {
            _distanceToUnlockText.text = value.ToString() + "m";
        }
    }

    public int NumOfCoinsToPlay
    {
        set
        {
            _coinsToPlayText.text = value.ToString();
        }
    }

    public int Index
    {
        set
        {
            _index.text = value.ToString();
        }
    }

    /// <summary>
    /// Only true touches the other parts, hiding title, index, costs, stars and ribbon text and
    /// showing the coming-soon label. False only hides the under-construction sprite and restores
    /// nothing.
    /// </summary>
    public bool IsUnderConstruction
    {
        set
        {
            _underConstruction.gameObject.SetActive(value);

            if (value)
            {
                _title.gameObject.SetActive(false);
                _index.gameObject.SetActive(false);
                _comingSoon.gameObject.SetActive(true);

                _distanceToUnlock.SetActive(false);
                _coinsToPlay.SetActive(false);

                _starsGroup.SetActive(false);

                HideRibbonText();
            }
        }
    }

    public void ShowRibbonText(string text)
    {
        _ribbonText.text = text;
        _ribbonText.gameObject.SetActive(true);
    }

    public void HideRibbonText()
    {
        _ribbonText.gameObject.SetActive(false);
    }

    public void HasFinished(bool isFinished)
    {
        _finished.SetActive(isFinished);
    }

    #endregion

    #region message
    void Awake()
    {
        // The null check lets the card be tapped before any handler is assigned. The index colour
        // is applied once here through the index text's renderer material.
        GetComponent<tk2dUIItem>().OnClick += delegate { if (OnLevelClicked != null) { OnLevelClicked(); } };
        _index.renderer.material.color = _indexColor;
    }
    #endregion
}
