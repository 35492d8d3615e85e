/*
 * A placeholder that, each time it is enabled, spawns a random powerup as its child. It takes the
 * powerup from the level component factory when one exists, and otherwise instantiates the config
 * prefab. On disable it waits until end of frame and frees the powerup only if the placeholder is
 * still inactive. A factory object goes back to the recycler and its old parent; an instantiated
 * one is destroyed.
 */
using UnityEngine;
using System.Collections;
using Garlalor.WarriorMonk;
using Garlalor.Utils;

public class DummyPowerup : MonoBehaviour {

    private GameObject _currentPowerup = null;
    private Transform _originalParentOfPowerup;
    private bool _isUsingFactory;

    void OnEnable()
    {
        if (_currentPowerup != null)
        {
            // A powerup left over from an earlier enable is freed first, so two are not attached
            // at once.
            FreePowerup();
        }

        var randomPowerup = PowerupUtil.GetRandomPowerupConfig();
        if (randomPowerup != null)
        {
            // _isUsingFactory is stored so that FreePowerup later uses the release path that
            // matches how the powerup was made.
            _isUsingFactory = LevelComponentFactory.Instance != null;
            if (_isUsingFactory)
            {
                _currentPowerup = LevelComponentFactory.Instance.Create(randomPowerup.ID).gameObject;
            }
            else
            {
                _currentPowerup = Instantiate(randomPowerup.gameObject) as GameObject;
            }
            _originalParentOfPowerup = _currentPowerup.transform.parent;
            _currentPowerup.transform.parent = transform;
            _currentPowerup.transform.localPosition = Vector3.zero;
        }
    }

    void OnDisable()
    {
        if (!JobManager.IsQuiting)
        {
            Job.Make(FreePowerupNextFrame());
        }
    }

    IEnumerator FreePowerupNextFrame()
    {
        yield return new WaitForEndOfFrame();
        if (_currentPowerup != null &&  !gameObject.activeSelf)
        {
            FreePowerup();
        }
    }

    private void FreePowerup()
    {
        if (_isUsingFactory)
        {
            ObjectRecycler.FreeObject(_currentPowerup);
            _currentPowerup.transform.parent = _originalParentOfPowerup;
            _currentPowerup.transform.localPosition = Vector3.zero;
        }
        else
        {
            PlatformUtil.DestroyObject(_currentPowerup);
        }
        _currentPowerup = null;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
