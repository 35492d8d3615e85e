/*
 * Tab button with one static selection shared by all tabs. SetCurrentSelection unselects the
 * previous tab before selecting the new one, and null clears it. Selected tabs scale to 0.7 and
 * show the circle; unselected tabs scale to 0.6 and hide it. Awake starts every tab unselected.
 */
using UnityEngine;

public class ShopTabButton : MonoBehaviour
{
    [SerializeField] tk2dSprite _circle;
    [SerializeField] tk2dSprite _icon;
    [SerializeField] Color _iconColorSelected;
    [SerializeField] Color _iconColorUnselected;

    public static ShopTabButton CurrentSelection { get; private set; }

    public static void SetCurrentSelection(ShopTabButton curSelection)
    {
        if (CurrentSelection != null)
        {
            CurrentSelection.SetUnselected();
        }

        CurrentSelection = curSelection;
        if (CurrentSelection != null)
        {
            CurrentSelection.SetSelected();
        }
    }

    public tk2dUIItem UIItem
    {
        get
        {
            return GetComponent<tk2dUIItem>();
        }
    }

    public void SetSelected()
    {
        transform.localScale = Vector3.one * 0.7f;
        _circle.gameObject.SetActive(true);
    }

    public void SetUnselected()
    {
        transform.localScale = Vector3.one * 0.6f;
        _circle.gameObject.SetActive(false);
    }

    void Awake()
    {
        SetUnselected();
    }
}
