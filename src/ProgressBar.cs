/*
 * Shows loading progress in two stages. Values up to 0.45 display as 0.45 with the scene-loading
 * object shown, and values up to 0.9 display as 0.9 with the resource-loading object shown.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    tk2dSlicedSprite _levelFill = null;
    [SerializeField]
    ShopItemLevel _progress = null;
    [SerializeField]
    GameObject _loadingScene = null;
    [SerializeField]
    GameObject _loadingResource = null;
    [SerializeField]
    GameObject _anim = null;

    public void SetLevel(float level, int maxLevel)
    {
        // For example, 0.3 displays as 0.45 and 0.6 as 0.9. Above 0.9 the real value is shown,
        // e.g. 0.95, and neither object is toggled.
        if (level <= 0.45f)
        {
            _progress.SetLevel(0.45f, maxLevel);
            _loadingScene.SetActive(true);
            _loadingResource.SetActive(false);
        }
        else if (level <= 0.9f)
        {
            _progress.SetLevel(0.9f, maxLevel);
            _loadingResource.SetActive(true);
            _loadingScene.SetActive(false);
        }
        else
        {
            _progress.SetLevel(level, maxLevel);
        }
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
