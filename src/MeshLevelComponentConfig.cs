/*
 * Holds a mesh piece's renderer; rebuilding adds nothing, and TryToFindRenderer searches children
 * first, then the object itself.
 */
using UnityEngine;

public class MeshLevelComponentConfig : LevelComponentConfig {
    [SerializeField]
    private Renderer _renderer;

    protected override void RebuildMore() {
    }

    private void TryToFindRenderer() { 
        _renderer = GetComponentInChildren<Renderer>();

        if (_renderer == null) {
            _renderer = GetComponent<Renderer>();
        }
    }
}
