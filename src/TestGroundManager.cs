/*
 * Builds a ground manager from the assigned scene, or the default scene, with a buffer of 40. It
 * resets the ground at the origin and starts tracking the target only if one is assigned.
 */
using UnityEngine;
using Garlalor.Utils;
using Garlalor.WarriorMonk;

class TestGroundManager : MonoBehaviour
{
    [SerializeField]
    private SceneConfig _scene;

    [SerializeField]
    private Transform _target;

    private GroundManager _groundManager;

#region UNITY  EVENTS
    private void Awake()
    {
        if (_scene == null)
        {
            _scene = SceneConfigs.DefaultScene;
        }
        _groundManager = new GroundManager(_scene.GroundPrefabs, _scene.GroundWidth, 40);
        _groundManager.Reset(Vector3.zero);

        if(_target != null)
        {
            _groundManager.Target = _target;
            _groundManager.TraceTargetJob.Start();
        }
    }
#endregion
}
