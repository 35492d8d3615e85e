/*
 * Per-screen pad navigation setup: each UIBox names an item and its neighbours in four directions,
 * and a map links items to their boxes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIScreenConfig : MonoBehaviour {
    public Action<tk2dUIItem> OnPadSelectionChange;

    [SerializeField]
    public List<UIBox> ScreenUIList;

    [SerializeField]
    private tk2dUIItem _backButtom;

    [SerializeField]
    private tk2dUIItem _defaultSelectedUI;

    [SerializeField]
    private bool _isPopUp;

    private UIBox _currentSelectedUI;

    private Dictionary<tk2dUIItem, UIBox> _itemToUIConfigMap;

    /// <summary>
    /// One navigation node; a null neighbour means there is no item in that direction.
    /// </summary>
    [Serializable]
    public class UIBox {
        public tk2dUIItem thisUI;
        public tk2dUIItem leftUI;
        public tk2dUIItem rightUI;
        public tk2dUIItem upUI;
        public tk2dUIItem downUI;
    }
}
