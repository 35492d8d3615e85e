/*
 * Shop entry button. Its salesman plays Idle when the button is shown and Jump whenever the
 * attached tk2dUIItem is pressed down.
 */
using Garlalor.WarriorMonk;
using UnityEngine;

[RequireComponent(typeof(tk2dUIItem))]
public class ShopButton : MonoBehaviour
{ 
    [SerializeField] Animation _salesmanAnim;

    public tk2dUIItem UIItem
    {
        get
        {
            return GetComponent<tk2dUIItem>();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _salesmanAnim.Play("Idle");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void WaveHandOfSalesman()
    {
        _salesmanAnim.Play("Jump");
    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps a single handler attached across
    /// Show and Hide cycles.
    /// </summary>
    void OnEnable()
    {
        GetComponent<tk2dUIItem>().OnDown += WaveHandOfSalesman;
    }

    void OnDisable()
    {
        GetComponent<tk2dUIItem>().OnDown -= WaveHandOfSalesman;
    }
}
